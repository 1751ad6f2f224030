using UnityEngine;

public class ResUtil
{
    /// <summary>
    /// Puts the object and everything below it on the named layer.
    /// </summary>
    public static void SetChildLayer(Transform _trans, string _layerName)
    {
        _trans.gameObject.layer = LayerMask.NameToLayer(_layerName);
        for (int i = 0; i < _trans.childCount; i++)
            SetChildLayer(_trans.GetChild(i), _layerName);
    }

    /// <summary>
    /// Parents _child under _parent with its local position, rotation and scale reset.
    /// </summary>
    public static void SetAttach(Transform _child, Transform _parent)
    {
        _child.SetParent(_parent);
        _child.localPosition = Vector3.zero;
        _child.localRotation = Quaternion.identity;
        _child.localScale = Vector3.one;
    }

    public static GameObject CreateGameObject(string _path, Transform _parent)
    {
        return (GameObject)Object.Instantiate(Resources.Load<GameObject>(_path), _parent);
    }
}
