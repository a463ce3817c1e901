/*
 * Moves its trigger boxes with the hero each frame and picks the box that matches the hero's
 * state. It then turns contacts with enemies, enemy bullets or the bottom kill zone into a death,
 * a landing or a game clear.
 */
using UnityEngine;

public class HeroTrigger : MonoBehaviour
{
    [SerializeField]
    BoxCollider2D _normalBox;
    [SerializeField]
    BoxCollider2D _lieBox;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The boxes are copied to the hero's position every frame rather than parented, so they
        // always follow it.
        transform.position = Hero.Instance.transform.position;
        // While diving both boxes are off, so no contact can harm the hero.
        if(_hero.IsDive)
        {
            _normalBox.enabled = false;
            _lieBox.enabled = false;
            return;
        }
        if(_hero.State == HeroState.Lie)
        {
            _normalBox.enabled = false;
            _lieBox.enabled = true;
        }
        else
        {
            _normalBox.enabled = true;
            _lieBox.enabled = false;
        }

	}

    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.tag == "Enemy" || (coll.tag == "EnemyBullet") || coll.name == "BottomDie")
        {
            // Landing and clear are checked before the finish state, so they still fire after the
            // game has finished.
            if (coll.name == "MainBreakOverlay")
            {
                _hero.JumpFinish();
            }
            else if(coll.name == "GameClear")
            {
                GameHUD.Instance.GameClear();
            }
            else if (GamePlayControl.GameState != GameState.Finish)
            {
                // A bullet explodes and is destroyed only while the hero is not already dying. Any
                // other match still sets the hero to Dying.
                if (coll.tag == "EnemyBullet" && _hero.State != HeroState.Dying)
                {
                    GamePlayControl.AddExplosive(coll.transform.position, 1);
                    Destroy(coll.gameObject);
                }
                if (coll.name == "Bottom")
                {
                    _hero.ForceHideShield();
                }
                _hero.State = HeroState.Dying;
            }
        }
    }

    Hero _hero
    {
        get
        {
            return Hero.Instance;
        }
    }
}
