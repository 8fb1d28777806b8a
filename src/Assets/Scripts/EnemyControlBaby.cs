/*
 * Holds up to ten baby objects on bones of this object's Spine skeleton. SetBones must run first,
 * because it fills babiesCapturedBones, which ControlBaby and CarriesABaby read. ControlBaby
 * reparents a baby here and gives it the next free bone. Update then pins each held baby to its
 * bone every frame. ReleaseBaby or ResetBaby hand every held baby back to the saved parent and
 * empty the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;


public class EnemyControlBaby : MonoBehaviour {

	protected List<GameObject> babies = new List<GameObject>();
    protected GameObject baby;
    protected Bone babyCapturedBone;
    public int howManyBabiesCanControl = -1;
    /// <summary>
    /// Overwritten by each ControlBaby call, so all released babies go back to the parent of the
    /// last one taken.
    /// </summary>
    protected Transform babyParent;
    public static Vector3 BABY_SCALE = new Vector3(.4f, .4f, 1f);
    protected Vector3 babyOriginalScale;
	protected List<Bone> babiesCapturedBones;
	private Vector3 oldPos, pos;
	protected int babiesInControl;

	public void SetBones()
	{
		babies = new List<GameObject>();
		babiesCapturedBones = new List<Bone>();
		howManyBabiesCanControl = -1;
        int i = 0;

        // Looks up "baby", then "baby-1" up to "baby-9". After index 0, the first missing name
        // sets the count and ends the loop: with "baby" and "baby-1" present and "baby-2" missing,
        // the count is 2.
        for(i = 0; howManyBabiesCanControl < 0 && i < 10; ++i) {
			babyCapturedBone = null;
            if( i == 0) {
			    babyCapturedBone = this.GetComponent<SkeletonAnimation>().Skeleton.FindBone("baby");
            }else {
                babyCapturedBone = this.GetComponent<SkeletonAnimation>().Skeleton.FindBone("baby-" + i);
            }

			if(babyCapturedBone == null) {
				if(i > 0) 
					howManyBabiesCanControl = i;
				else 
					howManyBabiesCanControl = -1;
			} else {
				babiesCapturedBones.Add(babyCapturedBone);
			}
		}
		babiesInControl = 0;
	}

	public bool CarriesABaby() {
		// True once every bone slot is filled, which also holds when there are no bones.
		return babies.Count == babiesCapturedBones.Count;
	}

	void Update () {
		for(int i = 0; i < this.babies.Count; ++i) {
			this.babies[i].transform.localPosition = new Vector3(this.babiesCapturedBones[i].worldX, this.babiesCapturedBones[i].worldY, 0);
		}
	}

	public void ControlBaby(GameObject baby) {
        this.baby = baby;
		int myIndex = this.babies.Count;
		// A baby beyond the bone count is not taken, though this.baby was already set above.
		if(this.babies.Count >= this.babiesCapturedBones.Count)
			return;
		this.babies.Add(baby);
		this.babies[myIndex] = baby;
		babyCapturedBone = this.babiesCapturedBones[myIndex];			
        babyParent = baby.transform.parent;
		baby.GetComponent<SetZOrder>().enabled = false;
		// The target scale is half of BABY_SCALE, converted into this object's local space before
		// reparenting.
		baby.transform.DOScale(transform.InverseTransformVector(BABY_SCALE * .5f), 0.4f);
	    baby.transform.SetParent(transform);

        if(babyCapturedBone != null)
            baby.transform.DOLocalMove(new Vector3(babyCapturedBone.worldX, babyCapturedBone.worldY, 0), 0.2f);       
        else
            baby.transform.localPosition = Vector3.zero;
	}

	public void ReleaseBaby()
	{
		if(this.babies.Count == 0)
			return;

		for(int i = 0, j = babies.Count; i < j; ++i) {
			this.babies[i].transform.DOMove(this.gameObject.transform.position, 0.1f);
			this.babies[i].transform.SetParent(this.babyParent);
            this.babies[i].transform.DOScale(BABY_SCALE, 0.2f);
			this.babies[i].GetComponent<BabyController>().ReleaseBaby(oldPos);
		}
		// Emptying the list stops Update from moving these objects.
		this.babies.RemoveRange(0, this.babies.Count);
	}

	public void ResetBaby()
	{
		if(this.babies.Count == 0)
			return;

		for(int i = 0, j = babies.Count; i < j; ++i) {
			this.babies[i].transform.DOMove(this.gameObject.transform.position, 0.1f);
			this.babies[i].transform.SetParent(this.babyParent);
            this.babies[i].transform.DOScale(BABY_SCALE, 0.2f);
            this.babies[i].GetComponent<BabyController>().ResetBabyState();
		}
		this.babies.RemoveRange(0, this.babies.Count);
	}
}
