/*
 * Cycles through a list of sprites at a fixed interval, writing to a SpriteRenderer if one is
 * present and otherwise to a UI Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimationHelper : MonoBehaviour
{
    [SerializeField]
    float timeChange = 1;

    [SerializeField]
    Sprite[] listSprite;

    int index = 0;
    float timeCount;
    SpriteRenderer spriteRender;
    Image image;

    // Use this for initialization
    void Start ()
    {
        spriteRender = GetComponent<SpriteRenderer>();
        image = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (listSprite != null && listSprite.Length > 0)
        {
            timeCount += Time.deltaTime;
            // The index advances before the first swap, so with several sprites the first one
            // shown is listSprite[1]. Example: timeChange 1 with three sprites shows 1, 2 and 0 at
            // about 1, 2 and 3 seconds.
            if (timeCount > timeChange)
            {
                index++;
                if(index >= listSprite.Length)
                {
                    index = 0;
                }
                SetImage(index);
                timeCount = 0;
            }
        }
    }

    void SetImage(int idx)
    {
        if(listSprite != null && idx < listSprite.Length)
        {
            // A SpriteRenderer takes priority; an Image is used only when no SpriteRenderer was
            // found.
            if(spriteRender)
            {
                spriteRender.sprite = listSprite[idx];
            }
            else if(image)
            {
                image.sprite = listSprite[idx];
            }
        }
    }
}
