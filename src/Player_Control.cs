/*
 * Reads the axes every frame and zeroes them outside InGame, then translates the transform in
 * FixedUpdate at 8 units per second. The pointer and catch trigger face the direction of movement
 * unless something is held. Holding Space enables the catch trigger, and releasing it drops the
 * held furniture through FurniManager.
 */
using UnityEngine;

public class Player_Control : MonoBehaviour
{
    bool agarrando;
    float move_speed = 8;

    Vector3 move;
    Animator anim;
    Rigidbody2D rb;

    [SerializeField] GameObject tri;
    [SerializeField] GameObject catch_trigger;


    private void Awake()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        move.x = Input.GetAxis("Horizontal");
        move.y = Input.GetAxis("Vertical");
        // Blocks movement during the display and scramble phases.
        if (!GameManager.GM.IsInGameState()) move = Vector3.zero;

        if (Input.GetKey(KeyCode.Space)) 
        {
            catch_trigger.SetActive(true);  
        }
        if (Input.GetKeyUp(KeyCode.Space)) 
        {
            FurniManager.FM.PlayerDejoDeAgarrar();
            catch_trigger.SetActive(false);
            agarrando = false;
           
            
        }

        

    }
    private void FixedUpdate() 
    {
        transform.Translate(move*Time.fixedDeltaTime*move_speed);

        // Freezing the facing while holding keeps the grabbed piece's direction fixed.
        if (move != Vector3.zero && !agarrando)
        {
            tri.transform.rotation = Quaternion.LookRotation(Vector3.forward, move);
            catch_trigger.transform.rotation = Quaternion.LookRotation(Vector3.forward, move);
        }

       
    }
    /// <summary>
    /// Only colliders tagged FurniBloque start a grab, and the player's transform is passed along.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("FurniBloque"))
        {
            agarrando = true;
            FurniManager.FM.Agarrar(other.GetComponent<GeneratedFurni>(), transform);
        }
    }
}
