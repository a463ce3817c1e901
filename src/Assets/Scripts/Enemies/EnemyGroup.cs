/*
 * Spawns running enemies while the game is in the Playing state. Every 3 seconds AddEnemy picks a
 * spawn point just beyond the left or right edge of the camera and instantiates enemyClone as a
 * child of this object. Spawn heights come from CreateY, which runs once at start and rebuilds
 * listPositionsY from the map's ground colliders. A candidate point is kept only if some collider
 * overlaps it.
 */
using UnityEngine;
using System.Collections.Generic;


public class EnemyGroup : MonoBehaviour
{

    [SerializeField]
    private GameObject enemyClone;
    [SerializeField]
    private GameObject mapParent;

    [SerializeField]
    private float[] listPositionsY;
    private float timeCount;


    private float timeCreateEnemy = 3;
    private int maxEnemyRun = 8; 
    void Start()
    {
        CreateY();
    }

    void Update()
    {
        if (GamePlayControl.GameState != GameState.Playing)
        {
            return;
        }
        timeCount += Time.deltaTime;
        if (timeCount > timeCreateEnemy )
        {
            AddEnemy();
            timeCount = 0;
        }
    }

    void AddEnemy()
    {
        // Live EnemyRun children are counted on every attempt, so at most 8 exist at once. Update
        // resets the 3 s timer even when this attempt is skipped.
        if (NumberEnemyRun() >= maxEnemyRun)
        {
            return;
        }
        Vector2[] positions = GetPositionBorn();
        if (positions.Length <= 0)
        {
            return;
        }
        // The int overload of Random.Range excludes the upper bound, so index is always a valid
        // element.
        int index = Random.Range(0, positions.Length);

        GameObject newEnemy = Instantiate<GameObject>(enemyClone);
        newEnemy.transform.position = positions[index];
        newEnemy.transform.parent = transform;
        // The world spawn point is read back in this object's local space, then z is flattened and
        // the enemy is lifted 0.8 above the ground height.
        Vector3 localPos = newEnemy.transform.localPosition;
        localPos.z = 0;
        localPos.y += 0.8f;
        newEnemy.transform.localPosition = localPos;

        // An enemy placed right of the camera is mirrored to face left. One on the left keeps
        // scale 1 and runs right, because EnemyRun treats localScale.x == 1 as facing right.
        if (localPos.x > Camera.main.transform.position.x)
        {
            newEnemy.transform.localScale = new Vector3(-1, 1, 1);
        }
        
        EnemyRun enemyRun = newEnemy.GetComponent<EnemyRun>();
        enemyRun.AllowShot = true;
    }

    int NumberEnemyRun()
    {
        EnemyRun[] children = gameObject.GetComponentsInChildren<EnemyRun>();
        return children.Length;
    }

    void CreateY()
    {
        // Collects each distinct BoxCollider2D offset.y among direct children on the Ground layer
        // and sorts them ascending. For example, offsets 2, -1, 2 give [-1, 2].
        List<float> ys = new List<float>();
        foreach (Transform child in mapParent.transform)
        {
            BoxCollider2D[] colliders = child.GetComponents<BoxCollider2D>();
            var layerName = LayerMask.LayerToName(child.gameObject.layer);
            if (layerName != "Ground")
            {
                continue;
            }
            foreach(BoxCollider2D collider in colliders )
            {
                float y = collider.offset.y;
                if (!ys.Contains(y))
                {
                    ys.Add(y);
                }
            }
        }
        ys.Sort((x,y) => x.CompareTo(y));

        listPositionsY = ys.ToArray();
    }

    void CreateTest(Vector2 pos)
    {
        GameObject obj = new GameObject();
        obj.transform.localPosition = new Vector3(pos.x, pos.y, -5);
    }

    Vector2[] GetPositionBorn()
    {
        List<Vector2> position = new List<Vector2>();

        // Probes one unit past the screen width on the right, then on the left, at every stored
        // height.
        float x = Camera.main.transform.position.x + Common.ScreenSize.x + 1;

        for (int i = 0; i < listPositionsY.Length; i++)
        {
            Vector2 testPoint = new Vector2(x, listPositionsY[i]);
            Collider2D collider = Physics2D.OverlapPoint(testPoint);
            if (collider)
            {
                position.Add(testPoint);
            }
        }

         x = Camera.main.transform.position.x - Common.ScreenSize.x - 1;

        for (int i = 0; i < listPositionsY.Length; i++)
        {
            Vector2 testPoint = new Vector2(x, listPositionsY[i]);
            Collider2D collider = Physics2D.OverlapPoint(testPoint);
            if (collider)
            {
                position.Add(testPoint);
            }
        }
        return position.ToArray();
    }
}
