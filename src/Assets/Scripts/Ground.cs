using UnityEngine;

public class Ground : MonoBehaviour {
    /// <summary>
    /// Serialized so each ground piece's type is chosen in the inspector.
    /// </summary>
    [SerializeField]
    public GroundType type;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public enum GroundType
    {
        Left,
        Middle,
        Right
        
    }
}
