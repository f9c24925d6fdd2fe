/*
 * Plays looping music on bgmPlay and one-shot effects on sePlay or seballPlay, chosen by index
 * into the two clip lists. Every play method does nothing when the stored sound flag reads 0, and
 * music by index does not restart a clip that is already assigned.
 */
using UnityEngine;
using System.Collections.Generic;


public class SoundManager : SingletonMono<SoundManager> {

	/// <summary>
	/// Indices into seClipArray. 1 (ball bounce), 6 (clean hit) and 8 (curve) are played by number.
	/// </summary>
	public enum SE {
		NORMAL_TAP = 0,
		ATARI = 2,
		GETPOINT = 3,
		GETPOINT_ENEMY = 4,
		CLEAR = 5,
		MISS = 7,
		AI_STUDY = 9,
	}

	public List<AudioClip> bgmClipArray;
	public List<AudioClip> seClipArray;

	public AudioSource bgmPlay;
	public AudioSource sePlay;
	public AudioSource seballPlay;

	public void BGMPlay(BGMType index_)
	{


		// This check comes before the sound flag and compares clips, so calling again with the
		// current track is a no-op.
		if(CheckBGMPlaying((int)index_))
		{
			return;
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so sound stays off until the flag is
		// stored as nonzero.
		if(CheckSOundFlg()==false){return;}


		bgmPlay.clip =	bgmClipArray[(int)index_];
		bgmPlay.loop = true;
		bgmPlay.Play();
	}

	public void BGMPlay(int index_)
	{


		if(CheckBGMPlaying(index_))
		{
			return;
		}

		if(CheckSOundFlg()==false){return;}


		bgmPlay.clip =	bgmClipArray[index_];
		bgmPlay.loop = true;
		bgmPlay.Play();
	}
	/// <summary>
	/// This overload skips the same-clip check, so the given clip always restarts.
	/// </summary>
	public void BGMPlay(AudioClip audio_)
	{
		if(CheckSOundFlg()==false){return;}


		bgmPlay.clip =	audio_;
		bgmPlay.loop = true;
		bgmPlay.Play();
	}

	public void SEBallPlay(int index_)
	{
		if(CheckSOundFlg()==false){return;}

		// The ball has its own source, so a bounce does not replace the clip on sePlay.
		seballPlay.clip =	seClipArray[index_];
		seballPlay.loop = false;
		seballPlay.Play();
	}

	public void SEPlay(int index_)
	{
		if(CheckSOundFlg()==false){return;}

		// Each call replaces the clip and restarts, cutting off any effect still sounding on
		// sePlay.
		sePlay.clip = seClipArray[index_];
		sePlay.loop = false;
		sePlay.Play();
	}
	public void SEPlay(SEType index_)
	{
		if(CheckSOundFlg()==false){return;}

		sePlay.clip =	seClipArray[(int)index_];
		sePlay.loop = false;
		sePlay.Play();
	}

	public void SEPlay(SE index_)
	{
		if(CheckSOundFlg()==false){return;}

		sePlay.clip =	seClipArray[(int)index_];
		sePlay.loop = false;
		sePlay.Play();
	}

	/// 現在鳴っているBGMを止める
	public void BGMStop()
	{
		// Clearing the clip makes CheckBGMPlaying return false, so the same track can start again.
		bgmPlay.clip = null;
		bgmPlay.Stop();
	}

	/// 現在鳴っているBGMを判定。
	public bool CheckBGMPlaying(int index_)
	{
		// This compares the assigned clip, not the play state, so a stopped source that keeps its
		// clip still counts as playing.
		if (bgmPlay.clip == bgmClipArray[index_]) {
			return true;
		} else {
			return false;
		}
	}

	// サウンドチェックフラグ
	public bool CheckSOundFlg()
	{
		if(PlayerPrefs.GetInt(Config.KEY_SOUND_FLG) == 0)
		{
			return false;
		}
		return true;
	}
}
