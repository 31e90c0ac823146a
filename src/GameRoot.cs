/*
 * Scene entry point that loads the save file, gathers the level, UI and audio singletons and
 * drives their start-up order; it also holds helpers that sample frame rate and lower the
 * resolution.
 */
using UnityEngine;

public class GameRoot : MonoBehaviour
{
    public LevelManager LevelMng { get; private set; }
    public UIManager UIMng { get; private set; }
    public AudioManager AuMng { get; private set; }
    private static GameRoot _instance;

    public GameSaveData SaveData;
    public static GameRoot instance
    {
        get
        {
            if (_instance == null)
            {
                // Relies on a scene object named exactly GameRoot carrying this component.
                _instance = GameObject.Find("GameRoot").GetComponent<GameRoot>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // Init runs first so the singletons exist, then UIManager.Awake creates the windows that
        // LevelManager.Start subscribes to.
        Init();

        UIMng.Awake();
    }

    private void Start()
    {
        UIMng.Start();
        LevelMng.Start();
        AuMng.Start();
    }

    private void Upadte()
    {

    }

    private void Init()
    {

        SaveData = GameSaveData.LoadData();
        LevelMng = LevelManager.Instace;
        UIMng = UIManager.Instace;
        AuMng = AudioManager.Instace;
    }

    float f_UpdateInterval = 0.5F;
    float f_LastInterval;
    int i_Frames = 0;
    float f_Fps;
    const int fpsArrayLen = 8;
    int fpsIndex = 0;
    float[] fpsArray = new float[fpsArrayLen];
    const int standardFPS = 26;

    private void FPSUpdate()
    {
        ++i_Frames;
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            // Frames divided by elapsed real time; e.g. 15 frames over 0.5 s gives 30 fps. Each
            // sample fills the next of eight ring slots.
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;

            //存储每秒fps
            fpsArray[fpsIndex] = f_Fps;
            fpsIndex = (++fpsIndex) % fpsArrayLen;
        }
    }

    //当前帧率是否低水准
    private bool IsStandFPS()
    {
        float allFPS = 0;
        for (int i = 0; i < fpsArray.Length; i++)
        {
            allFPS += fpsArray[i];
        }
        // Unfilled slots count as zero, so early averages read low; an average below 26 counts as
        // low.
        float aveageFPS = allFPS / fpsArray.Length;

        if (aveageFPS < standardFPS)
            return false;
        else
            return true;
    }

    private void FpsUp()
    {
        if (!IsStandFPS())
        {
            // Only drops to 720×1280 when both sides exceed it.
            if (Screen.width <= 720 || Screen.height <= 1280)
                return;
            Screen.SetResolution(720, 1280, true);
        }
    }
}
