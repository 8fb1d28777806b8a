/*
 * Lets the player drag a new defender onto a platform. SpawnDragDefender takes one from the entity
 * pool or uses the object passed in, then hides and disables it, and a coroutine keeps it on the
 * drag's position each frame. When the drag ends, ReleaseDefender either snaps it onto a nearby
 * platform that DefenderOnPlatform does not already contain, charges the Wallet and reveals it, or
 * sends it back to the pool. While the defender is being dragged, the DistanceDetector callback
 * moves the highlight between platforms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

[RequireComponent(typeof(Wallet))]
public class SpawnDefender : MonoBehaviour
{
    [SerializeField]
    protected float platformDetectionDistance = 1;

    /// <summary>
    /// Set in Awake, so Instance is null until an Awake has run and then holds the last instance to
    /// wake.
    /// </summary>
    private static SpawnDefender instance;

    public static SpawnDefender Instance
    {
        get { return instance; }
    }

    protected GameObject defender;
    protected Vector3 btnPosition = Vector3.zero;
    protected Vector3 defenderOriginalScale;
    protected Wallet wallet;

    public AlterDefenderController alertDefenderController;

    #region OnSelfDefenderController
    /// <summary>
    /// Start as empty delegates so they can be called without null checks. ReleaseDefender resets
    /// both after every release, so subscribers must register again for each drag.
    /// </summary>
    public Action OnDefenderSpawn = () => { };
    public Action<GameObject, Transform> OnReleaseDefender = (a, b) => { };
    #endregion

    void Awake()
    {
        instance = this;
        wallet = GetComponent<Wallet>();
    }

    public void SpawnDragDefender(string infoName, SimpleDrag drag, GameObject anotherDefender = null)
    {
        // Any name but TheContortionist is ignored while a defender is still held. For
        // TheContortionist the held reference is overwritten instead.
        if (infoName != "TheContortionist")
        {
            if (defender != null)
            {
                return;
            }
        }

        drag.OnEndDrag += ReleaseDefender;

        if (anotherDefender == null)
        {
            defender = EntityFactory.sharedEntityFactory().spawnObject("Defenders");
        }
        else
        {
            defender = anotherDefender;
        }

        defender.GetComponent<DefenderManager>().Init(InfoContainer.Instance.GetDefenderInfo(infoName));


        //Creando uno nuevo que seguira al drag;
        btnPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        defender.transform.position = btnPosition;

        //We don't want to enable the defender at start and we don't want him to collide with anything.
        defender.GetComponent<DefenderController>().DisableDefender();

        defender.GetComponent<DistanceDetector>().NewNearObject += NewNearPlatform;

        //We set the defender invissible
        defender.GetComponent<MeshRenderer>().enabled = false;

        // Started on this component, so the StopAllCoroutines in ReleaseDefender is what ends it.
        StartCoroutine(FollowDrag(defender.transform, drag));
    }

    /// <summary>
    /// Never exits by itself; it copies the drag position every frame until the coroutine is
    /// stopped.
    /// </summary>
    IEnumerator FollowDrag(Transform defender, SimpleDrag drag)
    {
        while (true)
        {
            defender.transform.position = drag.transform.position;
            yield return null;
        }
    }

    public void ReleaseDefender()
    {
        StopAllCoroutines();
        // Kept because both branches below clear defender before the release event fires.
        GameObject releasedDefender = defender;

        //Stop the drag for the new defender
        defender.GetComponent<SimpleDrag>().enabled = false;

        defender.GetComponent<DefenderController>().EnableDefender();

        DistanceDetector dd = defender.GetComponent<DistanceDetector>();
        dd.NewNearObject -= NewNearPlatform;

        //nearObjet can be a platform, if its the case we will snap the platform and throw the platforms around
        GameObject nearPlatform = dd.nearObject;

        // Snaps only when the detector reports a near object that DefenderOnPlatform does not
        // already contain. Otherwise the defender goes back to the pool.
        if (nearPlatform && !DefenderOnPlatform.Instance.ContainsPlatform(nearPlatform))
        {
            //Snap the defender 
            defender.transform.DOMove(nearPlatform.transform.position, 0.1f);

            DefenderOnPlatform.Instance.AddDefender(defender.GetComponent<DefenderController>());
            wallet.BuyDefender(defender.GetComponent<DefenderManager>().defenderCost);

            nearPlatform.GetComponent<PlatformController>().GoOut(0.4f);
            defender.GetComponent<DefenderController>().platform = nearPlatform;
            //We want to enable the defender only when it's on a platform
            defender.GetComponent<DefenderController>().EnableDefender();

            //Disable the collider from the platform
            nearPlatform.GetComponent<CircleCollider2D>().enabled = false;

            defender.GetComponent<DefendersAnimationManager>().OnDefenderSetup();

            //We set the defender visible
            defenderOriginalScale = defender.transform.localScale;
            // Starts at zero and grows back to its stored scale over 0.1 s after a 0.7 s delay.
            defender.transform.localScale = Vector3.zero;
            defender.transform.DOScale(defenderOriginalScale, 0.1f).SetDelay(0.7f);

            defender.GetComponent<MeshRenderer>().enabled = true;

            dd.Clear();

            // Clears the slot so the next SpawnDragDefender call is accepted.
            defender = null;

            if (TutorialHandController.Instance != null)
            {
                TutorialHandController.Instance.Stop();
            }

            DefenderSpawned();

            alertDefenderController.Alert(GameController.Instance.GetCurrentLevel());
        }
        else
        {
            // Cleared so the release event below receives a null transform when nothing was
            // snapped, even if a near object existed.
            nearPlatform = null;
            ReturnDefender();
        }

        if (nearPlatform != null)
        {
            OnReleaseDefender(releasedDefender, nearPlatform.transform);
        }
        else
        {
            OnReleaseDefender(releasedDefender, null);
        }

        // Listeners are one-shot: replacing the delegates drops every subscriber added before this
        // release.
        OnReleaseDefender = (a, b) => { };
        OnDefenderSpawn = () => { };

        if (defender)
        {
            dd.Clear();
        }
    }

    public void ReturnDefender()
    {
        if (defender == null) return;

        defender.transform.DOKill();

        // Compares the object's own name, not the info name. TheContortionist is returned under
        // that name as the pool key, and every other defender under Defenders.
        if (defender.name != "TheContortionist")
        {
            EntityFactory.sharedEntityFactory().returnObject(defender, "Defenders");
        }
        else
        {
            EntityFactory.sharedEntityFactory().returnObject(defender, defender.name);
        }

        defender = null;
    }

    void DefenderSpawned()
    {
        OnDefenderSpawn();
    }

    /// <summary>
    /// Called by the DistanceDetector during a drag. It removes the highlight from the previous
    /// near object and highlights the new one, skipping platforms that DefenderOnPlatform already
    /// contains. Either argument may be null.
    /// </summary>
    public void NewNearPlatform(GameObject nearPlatform, GameObject oldNearPlatform)
    {
        if (oldNearPlatform != null)
        {
            if (!DefenderOnPlatform.Instance.ContainsPlatform(oldNearPlatform))
            {
                oldNearPlatform.GetComponent<PlatformController>().OnHighlightOut();
            }
        }

        if (nearPlatform != null)
        {
            if (!DefenderOnPlatform.Instance.ContainsPlatform(nearPlatform))
            {
                nearPlatform.GetComponent<PlatformController>().OnHighlightIn();
            }
        }
    }
}
