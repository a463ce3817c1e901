/*
 * Rebuilds a column of _numberChild sprite children, each showing _childLoopSprite, stacked
 * downward from this object's origin.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{
    [SerializeField]
    private Sprite _childLoopSprite = default(Sprite);
    [SerializeField]
    private int _numberChild = 10;



    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }

    public void AddChild()
    {
        // DestroyImmediate lowers childCount at once; deferred Destroy would never end this loop.
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }

        float childSizeY = _childLoopSprite.bounds.size.y;

        for (int i = 0; i < _numberChild; i++)
        {
            GameObject child = new GameObject();
            child.transform.parent = transform;
            // With sprite height 2, child 0 is centred at y -1 and child 1 at -3, so tiles meet
            // edge to edge.
            Vector3 pos = new Vector3(0, -childSizeY / 2 - i * childSizeY, 0);

            child.transform.localPosition = pos;

            SpriteRenderer spriteRenderer = child.AddComponent<SpriteRenderer>();
            spriteRenderer.sprite = _childLoopSprite;
            child.transform.localScale = new Vector3(1, 1, 1);

            child.name = "loop_" + i;
        }
    }
}
