using System;
using UnityEngine;

//Animacion de una bala (skeleton o particulas): vuela, impacta y avisa cuando termina
public abstract class AttackAnimationController : MonoBehaviour
{
    public Action EndAttack;

    public abstract void Init(bool front);

    public abstract void Impact();
}
