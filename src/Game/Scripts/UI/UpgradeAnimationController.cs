/*
 * Pops the upgrade menu up over a tapped defender and shrinks it away again.
 */
using DG.Tweening;
using UnityEngine;

//Menu de mejora que aparece sobre el defensor tocado
public class UpgradeAnimationController : MonoBehaviour
{
    public float duration = 0.2f;

    private Vector3 originalScale;

    void Awake()
    {
        originalScale = transform.localScale;
    }

    public void OpenMenuUpgrade(Vector3 position, GameObject defender)
    {
        // Every UpgradeDefender under the menu is pointed at the tapped defender before the menu
        // appears.
        foreach (UpgradeDefender upgrade in GetComponentsInChildren<UpgradeDefender>())
        {
            upgrade.defender = defender;
        }

        // Stops any open or close tween still running, so two tweens never drive the scale at
        // once.
        transform.DOKill();
        transform.position = new Vector3(position.x, position.y, transform.position.z);
        // Grows from zero to the scale saved in Awake, with a slight overshoot from OutBack.
        transform.localScale = Vector3.zero;
        transform.DOScale(originalScale, duration).SetEase(Ease.OutBack);
    }

    public void CloseMenuUpgrade()
    {
        transform.DOKill();
        transform.DOScale(Vector3.zero, duration).OnComplete(() =>
        {
            // After shrinking, the menu is parked far out of view and its scale restored.
            transform.position = new Vector3(10000, 10000, 0);
            transform.localScale = originalScale;
        });
    }
}
