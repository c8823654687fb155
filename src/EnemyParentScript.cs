using UnityEngine;

/// <summary>
/// State shared by all enemies: the home position, the target mark and a static animation lock.
/// </summary>
public class EnemyParentScript : MonoBehaviour {

    protected float posX;
    protected float posY;
    protected bool isTarget = false;
    /// <summary>
    /// Static, so all enemies share one lock.
    /// </summary>
    protected static bool isAnimation;

    // Use this for initialization
    void Start ()  { }

    // Update is called once per frame
    void Update ()  { }

    public bool getAnimationFlag() {
        return isAnimation;
    }
}
