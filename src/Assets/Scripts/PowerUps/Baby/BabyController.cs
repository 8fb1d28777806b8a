/*
 * Keeps a baby pinned at its starting spot until an enemy that carries no baby touches it and
 * takes control. On each enable it shows one random entry of babiesStates and points the animator
 * at that entry's Animator. Release, celebrate and reset clear the controlled flag, so Update pins
 * it again.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class BabyController : MonoBehaviour
{
    public AudioClip captured;
    public AudioClip recovered;
    public bool isControlled;
    public GameObject[] babiesStates;

    private Animator animator;
    private SetZOrder setZOrder;
    Vector3 originalPos;


    /// <summary>
    /// While free, the baby is held at its start position; once it is controlled, the enemy moves
    /// it.
    /// </summary>
    void Update()
    {
        if (!isControlled){
            transform.position = originalPos;
        }
    }

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        originalPos = transform.position;
        setZOrder = GetComponent<SetZOrder>();
        // Leaving the screen only deactivates the baby, and the next enable picks a new state.
        GetComponent<ElementOutsideScreen>().OnGoOutside += (obj) =>
                                                            {
                                                                gameObject.SetActive(false);
                                                            };

    }

    private void OnEnable()
    {
        ResetAnimations(Random.Range(0, babiesStates.Length));
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Only colliders whose parent is tagged Enemy can capture it, and nothing happens while it
        // is already controlled.
        if (isControlled || collider.transform.parent.tag != "Enemy")
            return;
        if (collider.gameObject.GetComponentInParent<EnemyControlBaby>().CarriesABaby())
            return;
        
        collider.gameObject.GetComponentInParent<EnemyControlBaby>().ControlBaby(gameObject);
        isControlled = true;
        animator.SetTrigger("onCaptured");
        animator.SetBool("captured", true);
        SoundManager.Instance.PlaySingle(captured);
        // Z-ordering is off while the baby is carried; ResetBabyState turns it back on.
        setZOrder.enabled = false;
    }

    public void ReleaseBaby(Vector3 pos)
    {
        ResetBabyState();

        animator.SetTrigger("onRelease");
        transform.position = originalPos;
        SoundManager.Instance.PlaySingle(recovered);   
    }

    public void ResetBabyState()
    {
        // Cached references are fetched lazily, so this works even when they are still null.
        if (animator == null)
            animator = GetComponentInChildren<Animator>();
        
        isControlled = false;
        animator.SetBool("captured", false);
        if(setZOrder == null)
            setZOrder = GetComponent<SetZOrder>();
        setZOrder.enabled = true;
    }

    public void Celebrate()
    {
        isControlled = false;
        animator.SetTrigger("onCelebrate");
        animator.SetBool("captured", false);
    }

    /// <summary>
    /// babieType must index into babiesStates; Random.Range(0, Length) in OnEnable excludes Length,
    /// so with three states it yields 0, 1 or 2.
    /// </summary>
    public void ResetAnimations(int babieType)
    {
        ResetBabyState();
        for (int i = 0; i < babiesStates.Length; i++){
            babiesStates[i].SetActive(false);
        }

        babiesStates[babieType].SetActive(true);
        animator = babiesStates[babieType].GetComponent<Animator>();
    }

}
