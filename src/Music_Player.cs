/*
 * Finds a music folder on the device, lists its large MP3 files as buttons and plays the one the
 * user taps. Start probes a fixed list of storage paths and wires the panel buttons; Show_Tracks
 * starts a delayed recursive scan that makes one Music_Track row per qualifying file. Tapping a
 * row loads the file through WWW in Get_Data and hands the clip to the AudioSource. The shared
 * ready flag is false while a track loads or the info panel is open, and taps, closing and opening
 * info are ignored meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class Music_Player : MonoBehaviour
{
	public MENU menu;
	public Music_Switcher switcher;
	public AudioSource _music_a;

	public GameObject track_prefab;
	public int track_count;

	public RectTransform content;

	public string folder_path;

	private DirectoryInfo dir_info;
	private FileInfo file_info;

	public int max_track_count;

	public Button close;
	public Button info_open;
	public Button info_close;

	public GameObject info_container;
	public GameObject loader_container;

	private WWW current_track;

	private bool ready;

	/// <summary>
	/// Set on the first Show_Tracks call so the scan and its rows are made only once.
	/// </summary>
	private bool loaded;
	/// <summary>
	/// Records that timeScale was 0 when the scan began, so ProcessDirectory can put it back.
	/// </summary>
	private bool in_pause;

	private string last_track_name;

	public RectTransform checker;

	private int current_index;

	void Start()
	{
		in_pause = false;
		ready = true;
		track_count = 0;
		loaded = false;
		// Candidates are tried in order: each later check runs only if the current path does not
		// exist, so the first existing one wins, and if none exists folder_path ends as "/mnt".
		folder_path = "/mnt/sdcard/Music";
		dir_info = new DirectoryInfo(folder_path);

		// An existing folder with no files directly inside it (subfolders are not counted) is
		// swapped for "/no_dir", and the checks below go on from there.
		if (dir_info.Exists && dir_info.GetFiles().Length == 0)
		{
			folder_path = "/no_dir";
			dir_info = new DirectoryInfo(folder_path);
		}
		if (!dir_info.Exists)
		{
			folder_path = "/storage/emulated/legacy";
			dir_info = new DirectoryInfo(folder_path);

		}
		if (!dir_info.Exists)
		{
			folder_path = "/storage/emulated/0";
			dir_info = new DirectoryInfo(folder_path);

		}

		if (!dir_info.Exists)
		{
			folder_path = "/mnt/sdcard";
			dir_info = new DirectoryInfo(folder_path);

		}


		if (!dir_info.Exists)
		{
			folder_path = "/sdcard/external_sd";
			dir_info = new DirectoryInfo(folder_path);
		}



		if (!dir_info.Exists)
		{
			folder_path = "/mnt/extSdCard";
			dir_info = new DirectoryInfo(folder_path);
		}

		if (!dir_info.Exists)
		{
			folder_path = "/storage/extSdCard";
			dir_info = new DirectoryInfo(folder_path);
		}

		if (!dir_info.Exists)
		{
			folder_path = "/storage/sdcard0";
			dir_info = new DirectoryInfo(folder_path);

		}

		if (!dir_info.Exists)
		{
			folder_path = "/mnt/sdcard0";
			dir_info = new DirectoryInfo(folder_path);

		}

		if (!dir_info.Exists)
		{
			folder_path = "/mnt/sdcard/external_sd";
			dir_info = new DirectoryInfo(folder_path);

		}

		if (!dir_info.Exists)
		{
			folder_path = "/sdcard1";
			dir_info = new DirectoryInfo(folder_path);

		}

		if (!dir_info.Exists)
		{
			folder_path = "/Removable/MicroSD";
			dir_info = new DirectoryInfo(folder_path);

		}

		if (!dir_info.Exists)
		{
			folder_path = "/ext_card";
			dir_info = new DirectoryInfo(folder_path);
		}

		if (!dir_info.Exists)
		{
			folder_path = "/sdcard2";
			dir_info = new DirectoryInfo(folder_path);
		}

		if (!dir_info.Exists)
		{
			folder_path = "/storage";
			dir_info = new DirectoryInfo(folder_path);
		}
		if (!dir_info.Exists)
		{
			folder_path = "/mnt";
			dir_info = new DirectoryInfo(folder_path);

		}

		// Each listener passes its button's GameObject name, which Buttons_Events matches against
		// fixed strings, so renaming these objects stops the handlers.
		close.onClick.AddListener(() => { Buttons_Events(close.name); });
		info_open.onClick.AddListener(() => { Buttons_Events(info_open.name); });
		info_close.onClick.AddListener(() => { Buttons_Events(info_close.name); });


	}

	void Buttons_Events(string name)
	{
		switch (name)
		{
			case "close_music":
				if (ready)
				{
					menu.Close_Playlist();
				}
				break;

			// Sets ready back to true without checking, even while a track is still loading.
			case "info_close":
				ready = true;
				info_container.SetActive(false);
				break;

			case "info_open":
				if (ready)
				{
					ready = false;
					info_container.SetActive(true);
				}
				break;
		}
	}


	public void Show_Tracks()
	{

		if (!loaded)
		{
			loaded = true;

			// WaitForSeconds in Start_Search counts scaled time, so at timeScale 0 the scan would
			// never begin; time is resumed here and paused again by ProcessDirectory.
			if (Time.timeScale == 0)
			{
				Time.timeScale = 1;
				in_pause = true;
			}

			loader_container.SetActive(true);
			StartCoroutine(Start_Search());


		}




	}

	
	
	/// <summary>
	/// Depth-first: this folder's files reach Get_Track before any subfolder is entered, so rows
	/// are numbered in that order.
	/// </summary>
	public void ProcessDirectory(string targetDirectory) 
	{
		// Process the list of files found in the directory.
		string[] fileEntries = Directory.GetFiles(targetDirectory);
		foreach (string fileName in fileEntries)
			Get_Track(fileName);

		// Recurse into subdirectories of this directory.
		string[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
		// A subdirectory the app may not read is skipped; the scan goes on with the others.
		foreach (string subdirectory in subdirectoryEntries)
		{
			try { ProcessDirectory(subdirectory); }
			catch (System.UnauthorizedAccessException) { }
		}

		loader_container.SetActive(false);
		if (in_pause)
		{
			Time.timeScale = 0;
		}
	}


	IEnumerator Start_Search()
	{
		// The scan runs within one frame, so this delay gives the loader time to be drawn before
		// it.
		yield return new WaitForSeconds(0.3f);
		ProcessDirectory(folder_path);

	}

	private void Set_Button_Event(string path, string _name, RectTransform rect)
	{

		// Taps are ignored while ready is false, that is during a load or with the info panel
		// open.
		if (ready)
		{



			StartCoroutine(Get_Data(path, _name));

			// Places the checker marker beside the tapped row, at x 345 and 5 units below the
			// row's y.
			checker.anchoredPosition = new Vector2(345, rect.anchoredPosition.y - 5);
			checker.transform.SetSiblingIndex(track_count+1);

			
		}

	}



	IEnumerator Get_Data(string path, string _name)
	{
		if (current_track != null)
			current_track.Dispose();
		current_track = new WWW("file:///" + path);

		loader_container.SetActive(true);
		ready = false;
		// Yielding a WWW resumes the coroutine when the download finishes; the loader stays
		// visible and ready stays false until then.
		yield return current_track;
		ready = true;
		loader_container.SetActive(false);

		last_track_name = _name;

		switcher.Stop_Switcher();
		// Loaded as a non-3D, non-streamed clip, then looped until another track is chosen.
		_music_a.clip = current_track.GetAudioClip(false, false);

		_music_a.loop = true;
		_music_a.Play();
	}




	private void Get_Track(string path)
	{
		file_info = new FileInfo(path);

		// Only files of at least 1,000,000 bytes with the exact extension ".mp3" become rows; the
		// comparison is case-sensitive, so "song.MP3" is skipped.
		if (file_info.Length >= 1000000 && file_info.Extension == ".mp3")
		{
			GameObject track_go = Instantiate(track_prefab) as GameObject;
			track_go.transform.parent = transform;

			Music_Track track = track_go.GetComponent<Music_Track>();

			// The index is the count so far, so the first qualifying file gets 0, and Music_Track
			// places the row from it.
			track.index = track_count;
			track._name = file_info.Name;
			track._path = file_info.FullName;
			Button button = track_go.GetComponent<Button>();
			// The lambda captures this row's own track, so each button loads its own file.
			button.onClick.AddListener(() => { Set_Button_Event(track._path, track._name, track.rect); });
			track_count++;

			// The scroll content grows 115 units per row, so ten rows add 1150.
			content.sizeDelta += new Vector2(0, 115);

		}
	}

}
