/*
 * Lets other code swap the sprite shown on one star image.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarRateScript : MonoBehaviour{

    [SerializeField] private Image image;

    public void SetSprite(Sprite sprite) {
       image.sprite = sprite;
    }
}
