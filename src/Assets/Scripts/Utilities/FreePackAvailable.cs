using UnityEngine;

public class FreePackAvailable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetComponent<Animator>().SetBool("Shake", true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
