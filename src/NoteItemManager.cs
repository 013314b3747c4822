/*
 * Keeps two parallel queues of notes, left and right, filled in pairs from ItemSeed rows up to
 * nine deep. Choosing a direction, by input or PlayAuto, takes the front pair: the chosen note
 * flies to the player and is scored by CheckSuccess, the other goes straight back to the pool,
 * then the queues are refilled and slid into place. ComboUI fever events turn every queued note
 * into FEVER and make new seeds fever rows; equipped items add 1-in-15 chances for special notes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// One row of the queues: type1 becomes the left note, type2 the right.
/// </summary>
public class ItemSeed {
	public enum TYPE
	{
		STAR,
		FEVER,
		CLOUD,
		POISON,
		TIME_BONUS,
		DOUBLE_STAR,
	}
	public TYPE type1;
	public TYPE type2;
}

public class NoteItemManager : MonoBehaviour
{
	public enum DIRECTION
	{
		LEFT,
		RIGHT,
	}

	public enum EVENT 
	{
		NOTE_GET,
	}


	public ComboUI comboUI;
	public GameObject player;
	public GameObject target;

	public PoolManager pool;

	protected int level = 1;
	/// <summary>
	/// Added and removed in pairs, so index i in each list is the same row.
	/// </summary>
	protected List<NoteItem> leftNotes = new List<NoteItem>();
	protected List<NoteItem> rightNotes = new List<NoteItem>();
	protected bool isFever = false;

	bool item_double_star = false;
	bool item_time_bonus = false;

	private float noteSize = 105f;

	private void Awake() {
		EventManager.AddListener(ComboUI.EVENT.FEVER_START, StartFever);
		EventManager.AddListener(ComboUI.EVENT.FEVER_STOP, StopFever);
		MakeItem ();
	}

	public void EquipItem(ItemSeed.TYPE type) {
		switch ( type ) {
		case ItemSeed.TYPE.DOUBLE_STAR:
			item_double_star = true;
			break;
		case ItemSeed.TYPE.TIME_BONUS:
			item_time_bonus = true;
			break;
		}
	}


	/// <summary>
	/// Queued notes are converted now; isFever makes GetSeed produce fever rows for later refills.
	/// </summary>
	void StartFever() {
		if(isFever) {
			return;
		}
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.FeverStart);
		isFever = true;
		for( int i = 0 ; i < leftNotes.Count ; i++ ) {
			leftNotes[i].SetType(ItemSeed.TYPE.FEVER);
		}
		for( int i = 0 ; i < rightNotes.Count ; i++ ) {
			rightNotes[i].SetType(ItemSeed.TYPE.FEVER);
		}
	}

	/// <summary>
	/// Notes already converted stay FEVER; only later seeds return to the normal mix.
	/// </summary>
	void StopFever() {
		KiwiDefines.PlaySFX (KiwiDefines.SFX_NAME.FeverEnd);
		isFever = false;
	}

	public void PlayAuto() {
		PlayDirection ( GetSuccessDirection() );
	}

	public void PlayDirection(DIRECTION direction) {
		if(!GameManager.isPlaying) {
			return ;
		}

		SelectItem ( direction );
	}

	public void MakeItem() {
		// Only fills missing rows: with 8 queued, just index 8 is created. New notes start at y
		// 1200 and RePosition slides them down.
		int count = 9;
		for (int i = 0; i < count; i++) {
			if( leftNotes.Count > i) {
				continue;
			}
			ItemSeed seed = GetSeed();

			GameObject obj = pool.GetObject (true);
			NoteItem item = obj.GetComponent<NoteItem> ();
			item.SetType ( seed.type1 );
			item.Finish = OnRemove;

			item.transform.localPosition = new Vector3 ( -180, 1200, 0 );

			leftNotes.Add(item);

			obj = pool.GetObject (true);
			item = obj.GetComponent<NoteItem> ();
			item.transform.localPosition = new Vector3 ( 180, 1200, 0 );

			item.SetType ( seed.type2 );
			item.Finish = OnRemove;
			rightNotes.Add(item);
		}

		RePosition ();
	}

	/// <summary>
	/// Priority is time bonus, then double star, then a random side when the left is FEVER, else
	/// whichever side holds STAR; normal rows pair one good note with CLOUD or POISON, so the STAR
	/// test finds the good side.
	/// </summary>
	public DIRECTION GetSuccessDirection() {
		ItemSeed.TYPE type1 = leftNotes [0].type;
		ItemSeed.TYPE type2 = rightNotes [0].type;


		if (type1 == ItemSeed.TYPE.TIME_BONUS) {
			return DIRECTION.LEFT;
		} else if( type2 == ItemSeed.TYPE.TIME_BONUS) {
			return DIRECTION.RIGHT;
		} else if( type1 == ItemSeed.TYPE.DOUBLE_STAR ) {
			return DIRECTION.LEFT;
		} else if( type2 == ItemSeed.TYPE.DOUBLE_STAR ) {
			return DIRECTION.RIGHT;
		}else if( type1 == ItemSeed.TYPE.FEVER ) {
			if(UnityEngine.Random.Range(0,2)==0) {
				return DIRECTION.LEFT;
			} else {
				return DIRECTION.RIGHT;
			}
		}else {
			if( type1 == ItemSeed.TYPE.STAR ) {
				return DIRECTION.LEFT;
			} else {
				return DIRECTION.RIGHT;
			}
		}
	}

	void OnRemove(NoteItem item) {
		pool.DeActive(item.gameObject );
	}

	/// <summary>
	/// Row i sits at y = 105 * i with depth 100 - 10i, so row 3 is at y 315, depth 70; the front
	/// row is pulled in to x ±130 and scaled to 1.5.
	/// </summary>
	public void RePosition() {
		for ( int i = 0 ; i < leftNotes.Count ; i++ ) {
			NoteItem item = leftNotes[i].GetComponent<NoteItem>();

			item.SetDepth(100-i*10);

			if (i == 0) {
				Move ( item, new Vector3 ( -130f , noteSize * i , 0 ) );
				leftNotes[i].transform.DOScale( VectorUtil.scale2D(1.5f), 0.2f );
			}
			else {
				Move ( item, new Vector3 ( -180 , noteSize * i , 0 ) );
				leftNotes [i].transform.localScale = VectorUtil.scale2D (1f);
			}

			item = rightNotes[i].GetComponent<NoteItem>();
			item.SetDepth(100-i*10);
			if (i == 0) {
				Move ( item, new Vector3 ( 130f , noteSize * i , 0 ) );
				rightNotes[i].transform.DOScale( VectorUtil.scale2D(1.5f), 0.2f );
			}
			else {
				Move ( item, new Vector3 ( 180 , noteSize * i , 0 ) );
				rightNotes [i].transform.localScale = VectorUtil.scale2D (1f);
			}
		}
	}

	void SelectItem(DIRECTION direction) {
		if(!GameManager.isPlaying) {
			return ;
		}
		// The left count stands for both lists since they change in pairs.
		if( leftNotes.Count <= 0 ) {
			return;
		}

		NoteItem leftNote = leftNotes[0];
		// Depth 110 draws the leaving pair above every queued row.
		leftNote.SetDepth(110);
		NoteItem rightNote = rightNotes[0];
		rightNote.SetDepth(110);

		leftNotes.RemoveAt(0);
		rightNotes.RemoveAt(0);

		switch (direction) {
			case DIRECTION.LEFT :
				MoveSuccess ( leftNote );
				MoveTrash ( rightNote );
				CheckSuccess(leftNote);
				break;
			case DIRECTION.RIGHT :
				MoveSuccess ( rightNote );
				MoveTrash ( leftNote );
				CheckSuccess(rightNote);
				break;
		}
		MakeItem ();
	}

	void Move( NoteItem item , Vector3 pos ) {
		float time = 0.1f;
		// Finishes any running tween first so the new move starts from its end state.
		item.transform.DOComplete (false);
		item.transform.DOLocalMove (pos, time, false);
	}

	void MoveSuccess( NoteItem item ) {
		float time = 0.1f;
		item.transform.DOComplete (false);
		item.AnimationAlpha (time, 0);
		// Fades, flies to the player's world position and grows to scale 2 over 0.1 s; the scale
		// tween's completion calls the note's own OnRemove.
		item.transform.DOMove ( player.transform.position , time , false);
		item.transform.DOScale (VectorUtil.scale2D( 2 ), time ).OnComplete(item.OnRemove);
	}

	void MoveTrash( NoteItem item ) {
		// The unchosen note skips animation and returns to the pool at once.
		item.transform.DOComplete (false);
		OnRemove (item);
	}

	protected void OnShooting() {
		OnHit ();
	}

	protected void OnHit() {

		target.transform.DOComplete ( false );
		// Shakes the target around z by up to 10 degrees for 0.3 s.
		target.transform.DOPunchRotation(new Vector3(0, 0, 10), 0.3f, 20, 1f);
	}

	public virtual void CheckSuccess(NoteItem item) {
		EventManager.Broadcast (NoteItemManager.EVENT.NOTE_GET, item.type );

		switch (item.type) {
			case ItemSeed.TYPE.STAR :
			// Pitch rises with the fever combo: comboFever 20 gives -5 + 2 = -3.
			float pitch = 0.0f - 5 + (int)comboUI.comboFever * 0.1f;
				KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.NoteStar , pitch );
				OnShooting();
				break;
			case ItemSeed.TYPE.FEVER :
				KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.NoteStar , 5 );
				OnShooting();
				break;
			case ItemSeed.TYPE.CLOUD :
				break;
			case ItemSeed.TYPE.POISON :
				KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.NotePoison );
				break;
			case ItemSeed.TYPE.TIME_BONUS :
				KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.NoteHeal );
				break;
			case ItemSeed.TYPE.DOUBLE_STAR :
				KiwiDefines.PlaySFX ( KiwiDefines.SFX_NAME.NoteDoubleStar );
				break;
		}
	}

	/// <summary>
	/// Outside fever a coin flip puts the good note on one side and a bad note on the other.
	/// </summary>
	protected virtual ItemSeed GetSeed() {
		ItemSeed seed = new ItemSeed ();
		if (isFever) {
			seed.type1 = GetFeverSeed();
			seed.type2 = GetFeverSeed();
		} else {
			if(UnityEngine.Random.Range(0, 2)==0) {
				seed.type1 = GetNormalSeed();
				seed.type2 = GetBadSeed();
			} else {
				seed.type2 = GetNormalSeed();
				seed.type1 = GetBadSeed();
			}
		}
		return seed;
	}


	public ItemSeed.TYPE GetFeverSeed() {
		if (item_double_star && IsChanceItem()) {
			return ItemSeed.TYPE.DOUBLE_STAR;
		}
		return ItemSeed.TYPE.FEVER;
	}

	public ItemSeed.TYPE GetNormalSeed() {
		// Each chance rolls separately: time bonus is tried first, double star only after it
		// misses.
		if (item_time_bonus && IsChanceItem()) {
			return ItemSeed.TYPE.TIME_BONUS;
		} else if (item_double_star && IsChanceItem()) {
			return ItemSeed.TYPE.DOUBLE_STAR;
		}
		return ItemSeed.TYPE.STAR;
	}

	public ItemSeed.TYPE GetBadSeed() {
		// Range(0, 10) yields 0..9, so POISON is 1 in 10, CLOUD otherwise; IsChanceItem's Range(0,
		// 15) likewise gives 1 in 15.
		if (UnityEngine.Random.Range (0, 10) == 0) {
			return ItemSeed.TYPE.POISON;
		}
		return ItemSeed.TYPE.CLOUD;
	}

	bool IsChanceItem() {
		if (UnityEngine.Random.Range (0, 15) == 0) {
			return true;
		}
		return false;
	}
}
