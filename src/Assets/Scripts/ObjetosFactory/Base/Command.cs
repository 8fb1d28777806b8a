/*
 * Base for scene components that perform one action when Excecute is called.
 */
using UnityEngine;

[System.Serializable]
public abstract class Command : MonoBehaviour
{
	public abstract void Excecute();
}
