/*
 * On each drag event, tweens the target RectTransform from its local position to that position
 * plus the pointer's delta, over 0.02. If target is unset, it falls back to this object's
 * RectTransform on first use.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace uTools
{
	[AddComponentMenu("uTools/Internal/Drag Object(uTools)")]
	public class uDragObject : MonoBehaviour, IDragHandler {

        public RectTransform target;
        private RectTransform cacheTarget
        {
            get
            {
                if (null == target)
                {
                    // Storing the fallback in target keeps it for later calls.
                    target = GetComponent<RectTransform>();
                }
                return target;
            }
        }

        void Start ()
        {
		
        }
		
        void Update ()
        {
		
        }

        public void OnDrag(PointerEventData eventData)
        {
            var pos = cacheTarget.localPosition;
            var dest = pos + new Vector3(eventData.delta.x, eventData.delta.y);
            uTweenPosition.Begin(cacheTarget.gameObject, pos, dest, 0.02f);                        
        }
    }
}
