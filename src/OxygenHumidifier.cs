using System.Collections.Generic;
using UnityEngine;

public class OxygenHumidifier: WelnoroThrowable
{
    public List<GameObject> _attachedExtras = new List<GameObject>();
    
   void Start()
   {

   }
   
   
   /// <summary>
   /// Extras are shown only while the humidifier sits in a dropzone; every list entry must be
   /// non-null.
   /// </summary>
   public override void OnDropzoneDrop()
   {
       foreach (GameObject i in _attachedExtras)
       {
           i.SetActive(true);
       }
       
   }
   
   public override void OnDropzoneLeave()
   {
       foreach (GameObject i in _attachedExtras)
       {
           i.SetActive(false);
       }
   }
   
   
   
   void Update()
   {
      
   }
}
