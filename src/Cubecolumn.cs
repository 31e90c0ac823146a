using UnityEngine;

/// <summary>
/// A base column of the board; EnterAni drops it below its place and Update eases it back up,
/// the cubes on it with it.
/// </summary>
public class Cubecolumn : MonoBehaviour
{
    public float Depth = 3f;
    public float Speed = 5f;
    private Vector3 _targetPos;
    private bool _rising;

    public void EnterAni()
    {
        _targetPos = transform.position;
        transform.position = _targetPos - new Vector3(0, Depth, 0);
        _rising = true;
    }

    private void Update()
    {
        if (!_rising)
        {
            return;
        }

        transform.position = Vector3.Lerp(transform.position, _targetPos, Time.deltaTime * Speed);
        if ((_targetPos - transform.position).magnitude < 0.01f)
        {
            transform.position = _targetPos;
            _rising = false;
        }
    }
}
