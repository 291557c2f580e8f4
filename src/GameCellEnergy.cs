/*
 * Moves a pooled sprite body in one of four directions and returns it to the pool once it leaves
 * the game area. Awake caches the renderer and reads the bounds from the "GameBounds" data set.
 * Init must run after each spawn, because it clears the old velocity before it rotates and pushes.
 * Update checks the x and y position against those bounds every frame.
 */
using UnityEngine;
public class GameCellEnergy : MonoBehaviour
{
    SpriteRenderer sprite;

    public string textureName;
    public Vector3 minVec3;
    public Vector3 maxVec3;

    public float speed = 50;

    private void Awake()
    {
        if (!sprite)
        {
            sprite = transform.GetComponent<SpriteRenderer>();
        }
        DataBase bound = DataManager.Instance.getData("GameBounds");
        if (bound != null)
        {
            minVec3 = bound.GetVectorValue("min");
            maxVec3 = bound.GetVectorValue("max");
        }
    }

    public void Init(int diraction)
    {
        transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // The direction is a count of 90 degree turns about z. For example, 1 turns transform.up
        // toward -x, so the force below pushes the body left.
        transform.rotation = Quaternion.Euler(0, 0, diraction * 90);
        transform.GetComponent<Rigidbody>().AddForce(transform.up * speed);
    }


    private void updateSprite()
    {
        sprite.sprite = LoadObjManager.Instance.GetLoadObj<Sprite>(string.Format("Textures/{0}", textureName));
    }

    public void SetColor(Color color)
    {
        sprite.color = color;
    }

    private void Update()
    {
        var xx = transform.position.x;
        var yy = transform.position.y;
        if (xx < minVec3.x || xx > maxVec3.x ||
           yy < minVec3.y || yy > maxVec3.y)
        {
            GameObjManager.Instance.RecycleObj(transform.gameObject);
        }
    }
}
