using UnityEngine;

public class arrowCont : MonoBehaviour
{
   /// <summary>
   /// Only "target"-tagged colliders are handled; that object must carry deleteTarget.
   /// </summary>
   private void OnTriggerEnter2D(Collider2D collision)
   {
       if (collision.CompareTag("target"))
       {
           // Notify the target that it has been hit by this arrow
           collision.GetComponent<deleteTarget>().HitByArrow(gameObject);
       }
   }
}
