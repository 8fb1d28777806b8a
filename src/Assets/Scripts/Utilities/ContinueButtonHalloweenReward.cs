using UnityEngine;

public class ContinueButtonHalloweenReward : MonoBehaviour
{
    public int envelopesOpenedChecker;
    public GameObject continueButtonEnd;

    // Start is called before the first frame update
    void Start()
    {
        envelopesOpenedChecker = 0;
    }
    public void envelopeOpened()
    {
        envelopesOpenedChecker++;
    }



    // Update is called once per frame
    void Update()
    {

        if (envelopesOpenedChecker == 4)
        {
            continueButtonEnd.SetActive(true);
        }

    }
}
