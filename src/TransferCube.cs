/*
 * Teleport cube: a beam entering one cube leaves its Partner, paired by TransferID in LevelState,
 * keeping its kind and colour. The entry direction is made local to this cube and then re-rotated
 * by the partner, so both cubes' angles decide the exit.
 */
using UnityEngine;
using DG.Tweening;

public partial class TransferCube : BaseCube
{
    public TransferCube Partner;
    public int TransferID;
    public float RoaSpeed = 1;

    private float TargetRoa;
    void Start()
    {
        Cubetype = CubeType.TransferCube;
        TargetRoa = transform.eulerAngles.y;
    }

    private void Update()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, TargetRoa, 0),
            Time.deltaTime * RoaSpeed);
    }

    public override bool AdjustRay(RayLineInfo inLine, out RayLineInfo outLine)
    {
        inLine.Dir = Quaternion.Inverse(transform.rotation) * inLine.Dir;
        // Example: this cube at 90°, the partner at 0°, a beam moving +z leaves the partner along
        // −x, starting 0.4 units from its centre.
        Partner.Out(inLine.Dir, inLine.Col, out var origin, out var dir, out var col);
        outLine = new RayLineInfo(origin, dir, col, inLine.Mask);
        return true;
    }

    protected override void SwitchState()
    {
        // Turns the opposite way to the other rotatable cubes.
        TargetRoa -= 90;
    }

    public override void InitCubeData(BaseCubeInfo info,LevelState ls)
    {
        base.InitCubeData(info,ls);
        TransferID = ((TransferCubeInfo) info).TransferID;
        GetComponentInChildren<SpriteRenderer>().sprite =
            Resources.Load<Sprite>("NumIcon/num" + TransferID);
    }

    public void Out(Vector3 inDir, Color inCol, out Vector3 outOrigin, out Vector3 outDir, out Color outCol)
    {
        outDir = transform.rotation * inDir;
        outCol = inCol;
        outOrigin = transform.position + outDir * 0.4f;
    }
}
