/*
 * Turns a list of extra objects on while this throwable sits in a dropzone and off when it leaves,
 * by overriding the base class's two dropzone callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class OxygenHumidifier: WelnoroThrowable
{
    /// <summary>
    /// Public, so it is filled from outside; an empty list makes both callbacks do nothing.
    /// </summary>
    public List<GameObject> _attachedExtras = new List<GameObject>();
    
   void Start()
   {

   }
   
   
   public override void OnDropzoneDrop()
   {
       foreach (GameObject extra in _attachedExtras)
       {
           extra.SetActive(true);
       }
       
   }
   
   public override void OnDropzoneLeave()
   {
       foreach (GameObject extra in _attachedExtras)
       {
           extra.SetActive(false);
       }
   }
   
   
   
   void Update()
   {
      
   }
}
