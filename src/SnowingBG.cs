/*
 * Moves a background particle at a constant speed every frame and destroys it once it passes
 * destroyPoint, along the axis and direction chosen by the four flags. Start gives it a random
 * uniform scale between minsize and 1.
 */
using UnityEngine;

public class SnowingBG : MonoBehaviour
{
    // Start is called before the first frame update
    
    public Vector3 speed;
    public float destroyPoint;
    public bool updown;
    public bool downup;
    public bool leftright;
    public bool rightleft;
    public float minsize;
    void Start()
    {
        float size = Random.Range(minsize, 1f);
        gameObject.transform.localScale = new Vector3(size, size, 1);
    }

    // Update is called once per frame
    void Update()
    {
        // Translate moves in local space, so speed follows the object's rotation.
        gameObject.transform.Translate(speed*Time.deltaTime);
        if(updown){
            if(gameObject.transform.position.y < destroyPoint){
            Destroy(gameObject);
            }
        }
        if(downup){
            if(gameObject.transform.position.y > destroyPoint){
            Destroy(gameObject);
            }
        }
             if(leftright){
            if(gameObject.transform.position.x > destroyPoint){
            Destroy(gameObject);
            }
        }
        if(rightleft){
            if(gameObject.transform.position.x < destroyPoint){
            Destroy(gameObject);
            }
        }
    }
}
