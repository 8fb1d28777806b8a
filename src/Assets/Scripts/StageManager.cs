/*
 * Builds a stage from a StageInfo: Init destroys earlier spawned objects, resets the wallet, then
 * loads the background, path waypoints and prefabs from the info lists. Start takes the stage name
 * from GlobalInfos, loads that info, then initializes the GameController; the static myPath feeds
 * gizmo drawing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class StageManager : OEAManager<StageInfos.StageInfo>{

	public List<GameObject> paths;
	public List<GameObject> platforms;
	public List<GameObject> interactiveObjects;
	public List<GameObject> babies;
	public List<Vector3[]> pathsWps;
    public static List<List<Vector3>> myPath;
	public List<DefenderInfos.DefendersInfo> defendersAvailables;
	public HeroesStand heroeStand;
	public GameObject backgroundPrefab;
	[SerializeField] private GameObject background;
	public List<Vector3> pathsWps2;

    public Wallet wallet;

	/// <summary>
	/// With info present it only rebuilds; otherwise it empties the stage and initializes a fresh
	/// StageInfo, allocating the lists Init iterates beforehand.
	/// </summary>
	public override void Build(){
		name = "Stage";
		
		if(info != null){
			Init(info);
			return;
		}
		
		// Walks children from last down to index 1, so child 0 survives; each removed child's
		// position is kept in pathsWps2, in reverse child order.
		for(int i = transform.childCount-1; i > 0; --i){
			pathsWps2.Add(transform.GetChild(i).position);
			DestroyImmediate(transform.GetChild(i).gameObject);
		}

		if(background == null){
			background = Instantiate(backgroundPrefab);
			background.transform.SetParent(transform);
		}

		paths = new List<GameObject>();
		pathsWps = new List<Vector3[]>();
		platforms = new List<GameObject>();
		interactiveObjects = new List<GameObject>();
		babies = new List<GameObject>();

		if(info == null){
			info = new StageInfos.StageInfo();
			Init(info);
		}
	}

	/// <summary>
	/// Draws the first three paths of myPath as spheres in red, green and blue; further paths are
	/// not drawn.
	/// </summary>
	void OnDrawGizmos(){

		if (myPath == null || myPath.Count == 0)
			return;

		Gizmos.color = Color.red;

        for (int i = 0; i < myPath[0].Count; i++) {
			Gizmos.DrawSphere (myPath[0][i], 0.6f);
		}
		if (myPath.Count > 1) {
			Gizmos.color = Color.green;

			for (int i = 0; i < myPath[1].Count; i++) {
				Gizmos.DrawSphere (myPath[1][i], 0.6f);
			}
		}
		if (myPath.Count > 2) {
			Gizmos.color = Color.blue;

			for (int i = 0; i < myPath[2].Count; i++) {
				Gizmos.DrawSphere (myPath[2][i], 0.6f);
			}
		}
	}

	/// <summary>
	/// Spawned objects are destroyed before the lists are cleared; a null info leaves the stage
	/// empty with money reset to 10.
	/// </summary>
	public override void Init(StageInfos.StageInfo info){

		paths.ForEach(child => DestroyImmediate(child));
		paths.Clear();
		pathsWps.Clear();

		platforms.ForEach(child => DestroyImmediate(child));
		platforms.Clear();

		interactiveObjects.ForEach(child => DestroyImmediate(child));
		interactiveObjects.Clear();

		babies.ForEach(child => DestroyImmediate(child));
		babies.Clear();

        wallet.SetMoney(10);

		this.info = info;

		if(info != null){
			SetBackground();
			SetPathsWps();
			// Path objects are spawned only outside play mode; in play only the waypoint data from
			// SetPathsWps is built.
			if(!Application.isPlaying){
				for(int i = 0; i < info.pathsList.Count; i++){
					AddPath(i);
				}
			}

			for(int i = 0; i < info.platformsList.Count; i++){
				AddPlatform(i);
			}

			for(int i = 0; i < info.interactiveObjectList.Count; i++){
				AddInteractiveObject(i);
			}

			for (int i = 0; i < info.babiesList.Count; i++){
				AddBaby(i);
			}
		}
	}
	
	/// <summary>
	/// Init runs before GameController.Initialize, so stage content exists when the controller
	/// initializes.
	/// </summary>
	void Start(){
		
		Input.multiTouchEnabled = false;
		defendersAvailables = GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<GlobalInfos>().GetDefendersAvailables();
		
		heroeStand.SetupSlotsByInfo(defendersAvailables.ToArray());
		
		string stageName = GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<GlobalInfos>().GetStageInfo().name;
		
        Init(InfoContainer.Instance.GetStageInfo(stageName));
        GetComponent<GameController>().Initialize();
	}

	public void AddPath(int index){
		
		paths.Insert(index,(GameObject)Instantiate(Resources.Load("Prefabs/Path"), Vector2.zero,Quaternion.identity));
		var pathDOTween = paths[index].GetComponent<DOTweenPath>();
		
		pathDOTween.pathColor = info.pathsList[index].color;
		pathDOTween.wps = info.pathsList[index].nodePositions;
		pathDOTween.enabled = true;
		paths[index].transform.position = info.pathsList[index].initialPosition;
		paths[index].transform.parent = transform;
	}

	public void RemovePath (int index) {

		DestroyImmediate(paths[index]);
		paths.RemoveAt(index);
	}

	public void AddPlatform(int index){
		
		platforms.Insert(index, (GameObject)Instantiate(Resources.Load("Prefabs/Platform"), info.platformsList[index].position, Quaternion.identity));
		platforms[index].transform.parent = transform;
		// Passes index*0.3+0.5 to GoIn, so index 0 gets 0.5 and index 2 gets 1.1, rising by 0.3
		// per platform.
		platforms[index].GetComponent<PlatformController>().GoIn(index*0.3f + 0.5f); 
	}
	
	public void AddBaby(int index){

		babies.Insert(index, (GameObject)Instantiate(Resources.Load("Prefabs/Baby"), info.babiesList[index].position, Quaternion.identity));
		babies[index].transform.parent = transform;
		babies[index].GetComponent<BabyController>().ResetAnimations(info.babiesList[index].type);
	}

	public void RemovePlatform (int index) {
		
		DestroyImmediate(platforms[index]);
		platforms.RemoveAt(index);
	}
	public void RemoveBaby (int index) {

		DestroyImmediate(babies[index]);
		babies.RemoveAt(index);
	}

	public void AddInteractiveObject(int index){

		// The prefab path is built from the info entry's name, so each name must match a prefab in
		// that Resources folder.
		interactiveObjects.Insert(index, (GameObject)Instantiate(Resources.Load("Prefabs/Interactive Objects/" + info.interactiveObjectList[index].name), info.interactiveObjectList[index].position, Quaternion.identity));
		interactiveObjects[index].transform.parent = transform;
		interactiveObjects[index].transform.position = info.interactiveObjectList[index].position;
	}

	public void RemoveInteractiveObject (int index) {

		DestroyImmediate(interactiveObjects[index]);
		interactiveObjects.RemoveAt(index);
	}

	public void SetBackground(){
		// Resources.Load returns null when no sprite matches the stage name, leaving the renderer
		// without a sprite.
		Sprite sprite = (Sprite)Resources.Load("Textures/Stages/"+info.name, typeof(Sprite));
		background.GetComponent<SpriteRenderer>().sprite = sprite;
	}

	/// <summary>
	/// pathsWps is appended to, not reset, so it relies on Init having cleared it. Each myPath
	/// entry is the initial position followed by the nodes: initial A with nodes B, C gives [A, B,
	/// C].
	/// </summary>
	public void SetPathsWps () {

        for (int i = 0, iLen = info.pathsList.Count; i < iLen; i++) {
			pathsWps.Add(info.pathsList[i].nodePositions.ToArray());
		}

		myPath = new List<List<Vector3>>();

		for (int i = 0; i < info.pathsList.Count; i++) {
			
			List<Vector3> list = new List<Vector3>();
			list.Add(info.pathsList[i].initialPosition);

			myPath.Add(list);
			myPath[i].AddRange(pathsWps[i]);
		}
	}

	/// <summary>
	/// Flips every baby's active state: active ones are hidden, inactive ones shown.
	/// </summary>
	public void Bebes () {
		
		for (int i = 0; i < babies.Count; i++) {
			if (babies[i].activeSelf)
				babies[i].SetActive(false);
			else
				babies[i].SetActive(true);
		}
	}
}
