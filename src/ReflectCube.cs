/*
 * Rotatable mirror cube: each switch adds a quarter turn that Update eases toward, while beam
 * handling is left to BaseCube's AdjustRay.
 */
using UnityEngine;
using DG.Tweening;

public class ReflectCube : BaseCube
{
	bool _isSrc = false;
	private Transform childTra;

	private float TargetRoa;
	public float RoaSpeed = 1;

	void Start()
	{
		childTra = transform.GetChild(0);
		// The type is tagged here so code checking Cubetype sees a reflect cube.
		Cubetype = CubeType.ReflectCube;
		TargetRoa = transform.eulerAngles.y;
	}

	private void Update()
	{
		transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.Euler(0,TargetRoa,0),Time.deltaTime*RoaSpeed);
	}

	protected override void SwitchState()
	{
		TargetRoa += 90;
	}

}
