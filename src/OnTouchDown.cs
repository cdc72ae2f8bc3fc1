/*
 * Forwards the first touch (index 0) to what it lands on. When the touch begins, a physics raycast
 * from the main camera and a hit test on that camera's GUILayer each send OnTouchDownAction to the
 * object they hit; when the touch ends, only a GUILayer hit gets OnTouchUpAction. Receivers are
 * optional, so objects without the handler are skipped quietly.
 */
using UnityEngine;

public class OnTouchDown : MonoBehaviour
{
	private GUILayer gLayer;

	private void Awake(){
		gLayer = Camera.main.GetComponent<GUILayer>();

    }

    /// <summary>
    /// The layer cached in Awake came from the previous scene's main camera, so it is looked up
    /// again after each level load.
    /// </summary>
    private void OnLevelWasLoaded()
    {
        gLayer = Camera.main.GetComponent<GUILayer>();
    }

    private void Update()
    {
 
     	RaycastHit hit = new RaycastHit();
        
        // get handheld device touch input:
        if (Input.touchCount > 0) {
        	if (Input.GetTouch(0).phase == TouchPhase.Began) {
        		 
               Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
        		if (Physics.Raycast(ray, out hit)) {
           	 		hit.transform.gameObject.SendMessage("OnTouchDownAction", null, SendMessageOptions.DontRequireReceiver);
       			}
       			if (gLayer != null) {
		            GUIElement ghit = gLayer.HitTest(Input.GetTouch(0).position);
		            if (ghit) {
		        		ghit.gameObject.SendMessage("OnTouchDownAction", null, SendMessageOptions.DontRequireReceiver);
		    		}
		        }
        	}
        }
        
        // handheld touch screen:
        if (Input.touchCount > 0) {
        	if (Input.GetTouch(0).phase == TouchPhase.Ended && gLayer != null) {
 
           		 GUIElement ghit = gLayer.HitTest(Input.GetTouch(0).position);
           		 if (ghit)ghit.gameObject.SendMessage("OnTouchUpAction", null, SendMessageOptions.DontRequireReceiver);
			}
		}
 
    }
}
