/*
 * On first launch, creates the song folders, fetches a newline-separated list of file names
 * through Downloader, and downloads each file in a coroutine while updating the status text and
 * progress bar, then loads the Title scene. If the Songs folder already exists, the whole step is
 * skipped. Any failure deletes the Songs folder and rethrows, so the next launch finds no folder
 * and starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net; //Downloader
using System.Net.Security; //Downloader
using System.Security.Cryptography.X509Certificates; //Downloader
using System.Collections;
using System;
using System.IO;

public class DownloadManager : MonoBehaviour {

	public Text statusText;
	public Image progressBar;

	Downloader downloader;
	string[] files;

	char[] delimiter = {'\n'};

	void Start () {
		downloader = new Downloader();

		if(checkFirstDownload() == false)
		{
			Application.LoadLevel("Title");
			return;
		}

		statusText.text = "Checking Files...";
		progressBar.fillAmount = 0;

		string file_names;
		try
		{
			file_names = downloader.checkingFiles();
		}
		catch
		{
			Directory.Delete(Application.persistentDataPath + "/Songs", true);
			throw;
		}
		files = file_names.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

		StartCoroutine("downloadAllFiles");
	}

	bool checkFirstDownload()
	{
		string[] folders = Directory.GetDirectories(Application.persistentDataPath);

		foreach(string folder in folders)
		{
			if(string.Compare(Application.persistentDataPath + "/Songs", folder) == 0)
				return false;
		}

		Directory.CreateDirectory(Application.persistentDataPath + "/Songs");
		Directory.CreateDirectory(Application.persistentDataPath + "/Songs/CUBE/");
		Directory.CreateDirectory(Application.persistentDataPath + "/Songs/Glorious/");
		Directory.CreateDirectory(Application.persistentDataPath + "/Songs/Daybreak/");
		
		return true;
	}

	IEnumerator downloadAllFiles()
	{
		for(int i = 0; i < files.Length; i++)
		{
			// The bar is set before each download, so with 4 files it shows 0, 0.25, 0.5 and 0.75,
			// and reaches 1 only after the loop.
			progressBar.fillAmount = (float)i / (float)files.Length;

			yield return new WaitForSeconds(1.0f);

			statusText.text = "Downloading... " + (i+1) + "/" + files.Length + " ( " + files[i] + " )";

			try
			{
				// Splitting only on '\n' leaves a trailing '\r' on lists with Windows line
				// endings; trimming it here keeps those names usable.
				downloader.downloadFiles(files[i].TrimEnd('\r', '\n'));
			}
			catch
			{
				Directory.Delete(Application.persistentDataPath + "/Songs", true);
				throw;
			}
		}

		progressBar.fillAmount = 1;
		statusText.text = "Done!";
		yield return new WaitForSeconds(1.0f);

		Application.LoadLevel("Title");
	}
}
