/*
 * Moves this object to the collider point under the cursor on each left click, then passes its
 * transform to setTargetOn through a SetTarget message.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn;
        public float surfaceOffset = 1.5f;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit mousehitInfo;
                Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(mouseRay, out mousehitInfo))
                {
                    // Offsets along the hit normal, e.g. 1.5 units above a flat floor.
                    transform.position = mousehitInfo.point + mousehitInfo.normal*surfaceOffset;

                    if(setTargetOn != null ) setTargetOn.SendMessage("SetTarget", transform);
                }
            }
        }
    }
}
