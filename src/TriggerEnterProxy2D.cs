using UnityEngine;


/* This MB is a useful tool to get extra OnTriggerEnter2D callback if two entities overlap each other  
  * using many events because:
 * http://docs.unity3d.com/Documentation/Components/class-MonoBehaviour.html
  * Using several events in the same class is prohibited, if this event class is a trigger is quite common to have overlapping entities
  */
public class TriggerEnterProxy2D : MonoBehaviour {
    public EventDispatcher onTriggerEnter2D = new EventDispatcher();

    private void OnTriggerEnter2D(Collider2D col) {
        onTriggerEnter2D.Dispatch(col);
    }
}
