/*
 * Rotatable fire cube: each switch adds a quarter turn that Update eases toward, and a beam
 * passing through leaves in RayCol, black by default, with the Fire kind.
 */
using UnityEngine;
using DG.Tweening;

public class LihuoCube : BaseCube
{
    public Color RayCol = Color.black;
    private RayMask _mask = RayMask.Fire;
    private Transform childTra;
    private float TargetRoa;
    public float RoaSpeed = 2;
    
    private void Start()
    {
        // The current angle becomes the target so the cube stays put until switched.
        TargetRoa = transform.eulerAngles.y;
        childTra = transform.GetChild(0);
    }

    protected override void SwitchState()
    {
        TargetRoa += 90;
    }

    private void Update()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, TargetRoa, 0), Time.deltaTime * RoaSpeed);
    }

    /// <summary>
    /// The mirror's turn; the beam leaves in this cube's colour and kind.
    /// </summary>
    public override bool AdjustRay(RayLineInfo inLine, out RayLineInfo outLine)
    {
        base.AdjustRay(inLine, out outLine);
        outLine.Col = RayCol;
        outLine.Mask = _mask;
        // True lets RayCube keep tracing from the returned line.
        return true;
    }

}
