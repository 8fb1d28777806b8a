/*
 * Waits in a coroutine started from Start until the backend and login state allow it. It then
 * loads user progress, the progress map, heroes, card progress and the defender, enemy, attack and
 * stage dictionaries into InfoContainer, in that order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class InitInfoContainer : MonoBehaviour
{
    void Start()
    {

        StartCoroutine(Load());

    }

    IEnumerator Load()
    {
        // The ternary binds last, so this reads as follows. When the player is not logged in or
        // checkRestorePFTOPP is set, and logginFailed is false, the wait holds until
        // PlayFabLogin's resetCurrency becomes true. In every other case the predicate is true at
        // once.
        yield return new WaitUntil(() => (Backend.Instance.isLoggedIn == false || BackendChecker.Instance.checkRestorePFTOPP == true) && Backend.Instance.logginFailed == false ? PlayFabLogin.Instance.resetCurrency : true);
        InfoContainer.Instance.LoadUserProgressInfo();
        InfoContainer.Instance.LoadProgressMapInfo();
        InfoContainer.Instance.LoadUserHeroesInfo();
        InfoContainer.Instance.LoadCardsProgressInfo();
        InfoContainer.Instance.LoadAllDefendersDictionary();
        InfoContainer.Instance.LoadAllEnemiesDictionary();
        InfoContainer.Instance.LoadAllAttacksDictionary();
        InfoContainer.Instance.LoadAllStageDictionary();

    }
}
