/*
 * A Popup subclass that adds no behaviour of its own; its Start body is empty.
 */
using QuataVik;
using UnityEngine;
using UnityEngine.UI;

public class SeasonPopup : Popup{
    
    void Start(){
       
    }
}
