/*
 * Loads every InfoContainer data set on Awake: map layout, backend user progress, heroes, card
 * progress, then all defender, enemy, attack and stage dictionaries.
 */
using UnityEngine;



public class InfoContainerTest : MonoBehaviour
{

    private void Awake()
    {
        InfoContainer.Instance.LoadProgressMapInfo();
        InfoContainer.Instance.LoadUserProgressInfo();
        InfoContainer.Instance.LoadUserHeroesInfo();
        InfoContainer.Instance.LoadCardsProgressInfo();
        InfoContainer.Instance.LoadAllDefendersDictionary();
        InfoContainer.Instance.LoadAllEnemiesDictionary();
        InfoContainer.Instance.LoadAllAttacksDictionary();
        InfoContainer.Instance.LoadAllStageDictionary();

    }
}
