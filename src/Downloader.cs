/*
 * Fetches the file list as a string and writes single song files to disk using WebClient.
 * downloadFiles resolves the target path under the Songs folder and skips any name that would land
 * outside it. downloadFileFromFTP does the transfer, disposes the client in every case, and lets
 * failures reach the caller.
 */
using UnityEngine;
using System.Net;//downloader
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;


public class Downloader {

	static string checkingFile_URL = "http://files.example/CounterRhythm/FileURL.txt";
	static string ftp_presist = "http://files.example/CounterRhythm/Resource/";

	public string checkingFiles()
	{
		return downloadFileFromFTP (checkingFile_URL, null, true);
	}

	public void downloadFiles(string file_name)
	{
		string songsFolder = Path.GetFullPath(Application.persistentDataPath + "/Songs");
		// Appending the separator keeps a sibling folder whose name merely starts with Songs from
		// passing the prefix test.
		if(!songsFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
			songsFolder += Path.DirectorySeparatorChar;

		string targetFilePath = Path.GetFullPath(Application.persistentDataPath + "/Songs/" + file_name);
		// A name such as ../x resolves outside Songs and is skipped silently, without an error.
		if(!targetFilePath.StartsWith(songsFolder, System.StringComparison.Ordinal))
			return;

		downloadFileFromFTP (ftp_presist + file_name, targetFilePath, false);
	}

	private string downloadFileFromFTP(string FTP_URL, string targetFilePath, bool getString)
	{
		WebClient request = null;
		string result = null;
		
		try{
			request = new WebClient();

			// This assigns the process-wide ServicePointManager callback again on every call.
			ServicePointManager.ServerCertificateValidationCallback = ValidRemoteCertificate;

			if(getString == true)
				result = request.DownloadString(FTP_URL);
			else
			{
				// Any existing file is removed first, so the download replaces it.
				if(File.Exists(targetFilePath))
					File.Delete(targetFilePath);

				request.DownloadFile(FTP_URL, targetFilePath);
			}
		}
		catch(System.Exception e){
			throw e;
		}
		finally{
			if(request != null){
				request.Dispose();
				request = null;
			}
		}

		return getString ? result : null;
	}

	bool ValidRemoteCertificate(object sender, X509Certificate certificate, 
	                        X509Chain chain, SslPolicyErrors sslPolicyErrors){
		// Rejects any certificate with policy errors, then accepts only subjects that contain one
		// of the two listed host names.
		if(sslPolicyErrors != SslPolicyErrors.None) { return false; }
		if(certificate.Subject.Contains("dropboxusercontent.com")) { return true; }
		if(certificate.Subject.Contains("dropbox.com")) { return true; }

		return false;
	}
}
