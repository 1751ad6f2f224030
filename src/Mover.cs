using UnityEngine;

public class Mover
{
    /// <summary>
    /// _rot turned about the Y axis toward _dir by _speed * deltaTime of the way; a direction with no
    /// horizontal part keeps _rot.
    /// </summary>
    public static Quaternion GetRotateY(Quaternion _rot, Vector3 _dir, float _speed)
    {
        if (0.0f == _dir.x && 0.0f == _dir.z)
            return _rot;

        Quaternion target = Quaternion.AngleAxis(Mathf.Atan2(_dir.x, _dir.z) * Mathf.Rad2Deg, Vector3.up);
        return Quaternion.Slerp(_rot, target, _speed * Time.deltaTime);
    }
}
