using System.Collections.Generic;
using UnityEngine;
using System;

public class GlobalInfos : MonoBehaviour {
    
	//GlobalInfos es seteada cunado se estrena la pantalla
	//el pref esta en el proyecto

	//se comunica cuando StageInfo se setea a traves de este listener
	public Action<StageInfos.StageInfo> stageListeners;
	StageInfos.StageInfo stageInfo;
	StageInfos.StageInfo[] stagesInfo;
	//simpre va a ser la misma cantiad, así que un array es mejro que un vector

	int requiredDefendersCount = 4; //simpre nos pide la misma candidad de gente
	List<DefenderInfos.DefendersInfo> defendersInfo = new List<DefenderInfos.DefendersInfo>(4);

	public Action<int> defendersListeners;
	public bool lockDefenders; 
	public bool lockStage ;


	// Use this for initialization
	void Awake() {
		//esto se usa para asegurarnos que el ESENCIAL sea único

		//to know how many globalInfostheres are, en cada escena

		if ( GameObject.FindObjectsOfType<GlobalInfos>().Length > 1 ) {
			Destroy ( this.gameObject );        //this: en este caso es el pref que está en el projecto
			return;
		}
		DontDestroyOnLoad( this.gameObject );
	}


//METODOS que interactuan con esta escena desde otros clases
	public bool setStageInfo( StageInfos.StageInfo info ) {
		//llamado en stage thumbnail manager y en el progress stages (escena anterior)
		//se puede llamar en un único método del gameObject
		//bool es por mental ping pong. Si me da falso, me quedo en esta escena, sino voy a la sig

		if ( lockStage == true ) {
			return false;
		}

		
		if ( info == this.stageInfo ) { //cuando paso por la misma escena, no hago nada.
			return false;
		}


		this.stageInfo = info;
		//listener que nos dice si el punto azul se cambia desde otra escena.
		//si queremos suscribirnos de una clase.
		if ( stageListeners != null ) {// ! significa que no queremos que sea nulo) {
			stageListeners( info );
			//dispara evento, numero a esperar
		} else {
			Debug.LogWarning( "No stageListeners!" );
		}
		return true;
	}



	public bool addDefenderInfo( DefenderInfos.DefendersInfo info ) {
		if ( lockDefenders == true ) {
			return false;
		}
		if ( defendersInfo.Count == requiredDefendersCount ) {
			return false;
		}
		if ( defendersInfo.Contains( info ) ) {
			return false;
		}
		defendersInfo.Add( info );

		if ( defendersListeners != null ) {
			defendersListeners( defendersInfo.Count );
		}


		return true;
	}

	public bool removeDefenderInfo( DefenderInfos.DefendersInfo info ) {
		if ( lockDefenders == true ) { //si ya esta bloqueado
			return false;
		}
		if ( defendersInfo.Count == 0 ) {
			return false;
		}
		if ( defendersInfo.Contains( info ) == false ) {
			return false;
		}
		defendersInfo.Remove( info );
		if ( defendersListeners != null ) {
			defendersListeners( defendersInfo.Count );
		}

		return true;
	}

	public void ClearDefenderInfo() {
		this.lockDefenders = false;

		for ( int di = defendersInfo.Count - 1 ; di >= 0 ; di-- ) {
			removeDefenderInfo( defendersInfo[ di ] );
		}
	}

	private void ClearStageInfo() {
		this.lockStage = false;
		setStageInfo( null );
	}

	public void ClearInfos() {
		this.ClearDefenderInfo();
		this.ClearStageInfo();
	}

	//Getters: no te puedo prestar mi color, pero te acomdo un papelito
	public StageInfos.StageInfo GetStageInfo() {
		return this.stageInfo;
	}

	public List<DefenderInfos.DefendersInfo> GetDefendersAvailables() {
		return this.defendersInfo;
	}

	public void LockDefenders() {
		this.lockDefenders = true;
	}

	public void LockStage() {
		this.lockStage = true;
	}
}
