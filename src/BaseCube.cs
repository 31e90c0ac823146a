using UnityEngine;

public enum CubeType
{
    None,
    EndCube,
    ReflectCube,
    TransferCube,
    RayCube,
    LihuoCube,
    KanshuiCube
}

/// <summary>
/// A cube on the board: a tap switches its state, and a beam that hits it is turned by AdjustRay.
/// </summary>
public class BaseCube : MonoBehaviour
{
    public CubeType Cubetype;
    protected LevelState _levelState;

    public virtual void InitCubeData(BaseCubeInfo info, LevelState level)
    {
        _levelState = level;
        Cubetype = info.Cubetype;
    }

    protected virtual void SwitchState()
    {
    }

    /// <summary>
    /// A two-sided diagonal mirror that turns with the cube: the beam reflects off the plane whose
    /// normal is (1, 0, 1) turned by the cube, and leaves from the cube's centre.
    /// </summary>
    public virtual bool AdjustRay(RayLineInfo inLine, out RayLineInfo outLine)
    {
        var normal = (transform.rotation * new Vector3(1, 0, 1)).normalized;
        outLine = new RayLineInfo(transform.position, Vector3.Reflect(inLine.Dir, normal), inLine.Col, inLine.Mask);
        return true;
    }

    private void OnMouseDown()
    {
        if (!LevelState.IsEnter)
        {
            return;
        }

        AudioManager.Instace.PlayRandom();
        SwitchState();
    }
}
