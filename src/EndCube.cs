/*
 * Target cube that counts beams arriving on faces whose mask matches the beam's kind, and ends
 * every beam it receives. RayCube calls AdjustRay during Update, raising a per-frame count;
 * LateUpdate compares that count with TargetCount, reports to its LevelState once the target has
 * held for over a second, shows the remaining number as a sprite and zeroes the count. Face masks
 * pick the materials, and each switch adds a quarter turn that Update eases toward.
 */
using System;
using UnityEngine;

public class EndCube : BaseCube
{
    public float RoaSpeed = 1f;
    public bool CanRoa = true;
    [Header("光线验证标准")]
    public RayMask LMask;
    public RayMask RMask;
    public RayMask TMask;
    public RayMask BMask;
    public int TargetCount = 2;

    private int _currentCount;
    private float timer;
    private float TargetRoa;
    private SpriteRenderer sprite;
    
    private void Awake()
    {
        ChangeMat();
        sprite = GetComponentInChildren<SpriteRenderer>();
        UpdateCount();
        TargetRoa = transform.eulerAngles.y;
    }

    public override void InitCubeData(BaseCubeInfo info,LevelState ls)
    {
        base.InitCubeData(info,ls);
        EndCubeInfo endInfo = (EndCubeInfo) info;
        TargetCount = endInfo.TartgetCount;
        LMask = endInfo.Lmask;
        RMask = endInfo.Rmask;
        TMask = endInfo.TMask;
        BMask = endInfo.BMask;
        CanRoa = endInfo.CanRoa;
        ChangeMat();
    }

    private void Update()
    {
        if (CanRoa)
        {
            // Lerp with t = deltaTime × RoaSpeed covers a fixed share of the remaining angle each
            // frame, so the turn eases out.
            transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(0,TargetRoa,0),Time.deltaTime * RoaSpeed);
        }
        
    }

    private void LateUpdate()
    {
        // 控制光线能量集齐时的开关
        if (_currentCount >= TargetCount)
        {
            // The target must be met on every frame without a break; one short frame resets the
            // timer and withdraws this cube's tag.
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
            _levelState.RemoveEndTag(this);
        }

        if (timer>1)
        {
            _levelState.AddEndTag(this);
            timer = 0;
        }
        
        // The sprite is refreshed before the count is zeroed so it shows this frame's result; with
        // TargetCount 2 and one matching beam it loads num1.
        UpdateCount();
        _currentCount = 0;
    }

    /// <summary>
    /// In the cube's own frame a beam moving +x enters the left face, -x the right, -z the top and
    /// +z the bottom; it counts when that face's mask is the beam's kind. The beam ends here.
    /// </summary>
    public override bool AdjustRay(RayLineInfo inLine, out RayLineInfo outLine)
    {
        outLine = inLine;
        var dir = Quaternion.Inverse(transform.rotation) * inLine.Dir;
        RayMask face;
        // Example: with the cube turned 90° about y, a beam moving world +z becomes local
        // (-1,0,0), so the right face's mask is checked. Equal |x| and |z| fall to the top/bottom
        // branch.
        if (Mathf.Abs(dir.x) > Mathf.Abs(dir.z))
        {
            face = dir.x > 0 ? LMask : RMask;
        }
        else
        {
            face = dir.z < 0 ? TMask : BMask;
        }

        if (face == inLine.Mask)
        {
            _currentCount++;
        }

        return false;
    }

    protected override void SwitchState()
    {
        TargetRoa += 90;
    }

    public void SetLevelState(LevelState level)
    {
        _levelState = level;
    }

    private void ChangeMat()
    {
        var tempRenderer = GetComponent<MeshRenderer>();

        // Slot order is top, body, left, right, bottom; the body is Stone2 for a rotatable cube
        // and Stone1 otherwise.
        tempRenderer.materials = new[]
        {
            MatByMask(TMask),
            CanRoa ? Resources.Load<Material>("Mat/Stone2") : Resources.Load<Material>("Mat/Stone1"),
            MatByMask(LMask),
            MatByMask(RMask),
            MatByMask(BMask),
        };
    }

    private void UpdateCount()
    {
        var remaining = TargetCount - _currentCount;
        remaining = remaining < 0 ? 0 : remaining;
        sprite.sprite = Resources.Load<Sprite>("NumIcon/num" + remaining);
    }

    private Material MatByMask(RayMask mask)
    {
        switch (mask)
        {
            case RayMask.Common:
                return Resources.Load<Material>("Mat/YangMat");
            case RayMask.Fire:
                return Resources.Load<Material>("Mat/lihuo");
            case RayMask.Water:
                return Resources.Load<Material>("Mat/kanshui");
            case RayMask.None:
                return Resources.Load<Material>("Mat/YinMat");
            default:
                throw new ArgumentOutOfRangeException(nameof(mask), mask, null);
        }
    }
}
