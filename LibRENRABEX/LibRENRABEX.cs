namespace LibRENRABEX
{
	using UnityEngine;
	using System;
	using System.Xml;
	using System.Net;
	using System.IO;

	public class DTF{
		
		private static string DefaultExtension = ".TBM";
		/// <summary>
		/// Every path in DTF is relative to this folder, which Init fills with the logs, data,
		/// Cache and Temp subfolders.
		/// </summary>
		private static  string DP = Application.persistentDataPath + "/TBM SP/";
		private static string KeyName = "keys";

		public static void OpenFolderSaved(){
			Application.OpenURL(DP);
		}


		//Data To File
		public static string LoadSingle(string Dir){
			StreamReader tbmf = new StreamReader(DP + Dir);	//Carga el archivo en lectura
			string data = tbmf.ReadToEnd(); //Lee el archivo completo y lo guarda en una variable
			tbmf.Close();//Cerrar archivo
			// Logs goes through the NoLog variants when it touches its own file, so logging here
			// cannot recurse.
			Program.Logs("DTF.LoadSingle: "+Dir+".");
			return data;
		}

		public static string LoadSingleNoLog(string Dir){
			StreamReader tbmf = new StreamReader(DP + Dir);	//Carga el archivo en lectura
			string data = tbmf.ReadToEnd(); //Lee el archivo completo y lo guarda en una variable
			tbmf.Close();//Cerrar archivo
			return data;
		}

		public static string[] Load(string Dir, string c){ // c = Separador "," o "\n" o "||"
			StreamReader tbmf = new StreamReader(DP + Dir);	//Carga el archivo en lectura
			string data = tbmf.ReadToEnd(); //Lee el archivo completo y lo guarda en una variable
			tbmf.Close();//Cerrar archivo
			// Only the first character of c is used, so "||" splits on a single '|' and leaves
			// empty entries between pairs; an empty c throws.
			string[] c1 = data.Split(c[0]); //Lo guarda en un Array
			Program.Logs("DTF.Load: "+Dir+".");
			return c1;
		}

		public static string LoadKey(string key){
			return DTF.LoadAttributeXml64("data/"+KeyName+DefaultExtension, key);
		}

		public static void SaveKey(string key, string value){
			DTF.SaveAttributeXml64("data/"+KeyName+DefaultExtension, key, value);
		}

		public static void DeleteKey(string key){
			DTF.DeleteAttributeXml64("data/"+KeyName+DefaultExtension, key);
		}

		public static void DeleteAttributeXml(string Dir, string attribute){
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(DTF.LoadSingle(Dir));
			doc.DocumentElement.RemoveAttribute(attribute);
			doc.Save(DP + Dir); //Guardar
			Program.Logs("DTF.DeleteAttributeXml: "+Dir+" - "+attribute+".");
		}

		public static void DeleteAttributeXml64(string Dir, string attribute){
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(DTF.LoadSingle64(Dir));
			doc.DocumentElement.RemoveAttribute(attribute);
			StringWriter sw = new StringWriter();
			XmlTextWriter xw = new XmlTextWriter(sw);
			doc.WriteTo(xw);

			DTF.SaveSingle64(Dir, sw.ToString());
			Program.Logs("DTF.DeleteAttributeXml64: "+Dir+" - "+attribute+".");
		}

		public static string LoadAttributeXml(string Dir, string attribute){
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(DTF.LoadSingle(Dir));
			XmlElement root = doc.DocumentElement; //The root node is a document element
			Program.Logs("DTF.LoadAttributeXml: "+Dir+" - "+attribute+".");
			return root.GetAttribute(attribute);
		}

		public static void SaveAttributeXml(string Dir, string attribute, string data){
			XmlDocument doc = new XmlDocument();
			if(FileExist(Dir)){
				doc.LoadXml(DTF.LoadSingle(Dir));
				doc.DocumentElement.SetAttribute(attribute, data);
				doc.Save(DP + Dir); //Guardar
				Program.Logs("DTF.SaveAttributeXml: "+Dir+" - "+attribute+".");
			}else{
				// The bare root element gives the recursive call an existing file, so it takes the
				// load-and-set branch and recurses only once.
				DTF.SaveSingleNoLog(Dir, "<RENRABEX />");
				DTF.SaveAttributeXml(Dir, attribute, data);
			}
		}

		public static void SaveAttributeXml64(string Dir, string attribute, string data){
			XmlDocument doc = new XmlDocument();
			if(FileExist(Dir)){
				doc.LoadXml(DTF.LoadSingle64(Dir));
				doc.DocumentElement.SetAttribute(attribute, data);

				// The document is serialized to a string instead of saved to disk, because the
				// file must hold base64 text rather than raw XML.
				StringWriter sw = new StringWriter();
				XmlTextWriter xw = new XmlTextWriter(sw);
				doc.WriteTo(xw);

				Program.Logs("DTF.SaveAttributeXml64: "+Dir+" - "+attribute+".");
				DTF.SaveSingle64(Dir, sw.ToString());
			}else{
				// The seed is stored base64-encoded so the recursive call can decode it through
				// LoadSingle64; a plain "<RENRABEX />" here would fail Convert.FromBase64String.
				DTF.SaveSingle64(Dir, "<RENRABEX />");
				DTF.SaveAttributeXml64(Dir, attribute, data);
			}
		}

		public static void CreateDirectory(string p){
			if(!FolderExist(p)){
				Directory.CreateDirectory(DP+p);
				// The marker file is how FolderExist detects the folder, so a folder made without
				// it is created again and its marker rewritten.
				DTF.SaveSingleNoLog(p+"/index.dir", p);
				Program.Logs("DTF.CreateDirectory: "+p+".");
			}
		}
		//Guardar
		public static void Save(string Dir, string[] T){
			string TA = "";
			for (int i = 0; i < T.Length; i++) {
				// Each entry gets a trailing "\n", so splitting the file on '\n' yields one extra
				// empty last element; for {"a","b"} the file is "a\nb\n" and the split gives "a",
				// "b", "".
				TA = TA+T[i]+"\n";
			}
			File.WriteAllText(DP + Dir, TA);//Guardar archivo
			Program.Logs("DTF.Save: "+Dir+".");
		}
		
		//Guardar
		public static void SaveSingle(string Dir, string T){
			File.WriteAllText(DP + Dir, T);//Guardar archivo
			Program.Logs("DTF.SaveSingle: "+Dir+".");
		}
		
		//Guardar
		public static void SaveSingleNoLog(string Dir, string T){
			File.WriteAllText(DP + Dir, T);//Guardar archivo
		}
		//Data To File Base64
		public static string LoadSingle64(string Dir){


			StreamReader tbmf = new StreamReader(DP + Dir);	//Carga el archivo en lectura
			string data = tbmf.ReadToEnd(); //Lee el archivo completo y lo guarda en una variable
			tbmf.Close();//Cerrar archivo

			//Convert
			byte[] b = Convert.FromBase64String(data);
			string data1 = System.Text.Encoding.UTF8.GetString(b);

			Program.Logs("DTF.LoadSingle64: "+Dir+".");
			return data1;
		}
		
		public static string[] Load64(string Dir, string c){ // c = Separador "," o "\n" o "||"
			StreamReader tbmf = new StreamReader(DP + Dir);	//Carga el archivo en lectura
			string data = tbmf.ReadToEnd(); //Lee el archivo completo y lo guarda en una variable
			tbmf.Close();//Cerrar archivo
			
			//Convert
			byte[] b = Convert.FromBase64String(data);
			string data1 = System.Text.Encoding.UTF8.GetString(b);
			
			// As in Load, only c[0] is the separator and an empty c throws.
			string[] c1 = data1.Split(c[0]); //Lo guarda en un Array
			Program.Logs("DTF.Load64: "+Dir+".");
			return c1;
		}
		
		public static void Save64(string Dir, string[] T){
			string TA = "";
			for (int i = 0; i < T.Length; i++) {
				// Same joining as Save: a trailing "\n" after every entry, encoded to base64 only
				// after the whole text is built.
				TA = TA+T[i]+"\n";
			}
			//Convert
			byte[] b = System.Text.Encoding.UTF8.GetBytes(TA);
			string t = Convert.ToBase64String(b);
			
			File.WriteAllText(DP + Dir, t);//Guardar archivo
			Program.Logs("DTF.Save64: "+Dir+".");
		}
		
		
		public static void SaveSingle64(string Dir, string T){
			//Convert
			byte[] b = System.Text.Encoding.UTF8.GetBytes(T);
			string t = Convert.ToBase64String(b);
			
			File.WriteAllText(DP + Dir, t);//Guardar archivo
			Program.Logs("DTF.SaveSingle64: "+Dir+".");
		}

		public static string LoadAttributeXml64(string Dir, string attribute){
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(DTF.LoadSingle64(Dir));
			XmlElement root = doc.DocumentElement; //The root node is a document element
			Program.Logs("DTF.LoadAttributeXml64: "+Dir+" - "+attribute+".");
			return root.GetAttribute(attribute);
		}
		
		//Borrar
		public static void DeleteFile(string Dir){
			File.Delete(DP + Dir);
			Program.Logs("DTF.DeleteFile: "+Dir+".");
		}
		//Verificar si existe
		public static bool FileExist(string Dir){
			if(File.Exists(DP+Dir)){
				return true;
			}else{
				return false;
			}
		}

		public static bool FolderExist(string dir){
			// A folder counts as existing only if it holds the index.dir marker written by
			// CreateDirectory.
			return FileExist(dir+"/index.dir");
		}

	}

	public class Program{
		public static bool Error = false;
		static WebClient webc = new WebClient();
		static string vdata = "";
		static string idata = "";
		static bool init = false;
		private static bool isAdmin = false;
		private static bool isDemo = true;

		public static void IsAdmin(string pass){
			if(pass == "ADMIN_PASSWORD_PLACEHOLDER"){
				// Admin mode can only be switched on before Init has run; afterwards the password
				// is accepted but nothing changes.
				if(!init){
					isAdmin = true;
					Debug.Log("Hola Pedro.");
				}
			}else{
				Debug.LogError("LibRENRABEX: El Modo Administrador solo es accesible con una contraseña que solo el creador del Plugin conoce.\nEsta funcion solo activa algunos modos Debug y otras funciones BETAS y cosas aun no completadas.");
			}
		}

		public static void Init(){
			if (!init){
				Debug.Log("LibRENRABEX: Iniciado");
				if(!Program.isAdmin){
					Debug.Log("LibRENRABEX: "+getComment());
				}
				DTF.CreateDirectory("logs");
				DTF.CreateDirectory("data");
				DTF.CreateDirectory("Cache");
				DTF.CreateDirectory("Temp");

				Program.Logs("RENRABEXLibVersion: "+Program.getLibVersion()+".");
				Program.Logs("LibRENRABEX: Plataforma:"+Application.platform);
				
				if(!DTF.FileExist("data/keys.TBM")){
					DTF.SaveSingle64("data/keys.TBM", "<RENRABEX />");
				}

				if(Application.platform == RuntimePlatform.WindowsEditor){
					if(!Program.isAdmin){
						// The update check runs only in the Windows editor and only outside admin
						// mode, and it blocks until both downloads finish or fail.
						Program.FindUpdate();
					}
				}else{
					// Admin mode is cleared on every platform except the Windows editor.
					Program.isAdmin = false;
				}
				init = true;
			}
		}

		public static string getLibUpdateURL(){
			if(isDemo){
				return "http://downloads.example/demo";
			}else{
				return "http://downloads.example/full";
			}
		}

		static void FindUpdate(){
			WebClient client = new WebClient();
			try{
				vdata= webc.DownloadString("http://updates.example/apps/dll-unity/V.TBM");
				idata= webc.DownloadString("http://updates.example/apps/dll-unity/I.TBM");
				// Any difference from the built-in version string, not only a higher one, counts
				// as a new version.
				if(vdata != getLibVersion()){
					Debug.Log("LibRENRABEX: Nueva version disponible: ("+vdata+") Link de descarga: "+getLibUpdateURL()+" Lista de Cambios:\n" +idata+".\n");
					ShowDialogU();
				}
			}
			catch(WebException e){
				Debug.LogWarning("Error - Red no Conectada:\n"+e+"\n*Esto no afectara al juego*");
			}
			finally
			{
				client.Dispose();
			}

		}

		public static string getComment(){
			return "Creado por Pedro Lopez - TBM SP © 2015\nEsta obra está sujeta a la licencia Reconocimiento-SinObraDerivada 4.0 Internacional de Creative Commons.\nPara ver una copia de esta licencia, visite http://creativecommons.org/licenses/by-nd/4.0/.";
		}
		
		public static string getLibVersion(){
			return "0.0.1.3a";
		}

		public static void LogsBug(string bug){
			Error = true;	
			string did = "";
			if(DTF.FileExist("logs/error.txt")){
				did = DTF.LoadSingleNoLog("logs/error.txt");
			}
			DTF.SaveSingleNoLog("logs/error.txt", did+"\n* \n"+DateTime.Now+" : \n"+bug+"\n * \n");
			// Logs writes to a different file, so every error also shows in the run log, with an
			// "*Error*" prefix.
			Logs("*Error* \n"+ bug);
		}
		
		public static void Logs(string log){
		
			string did = "";
			if(DTF.FileExist("logs/logs.txt")){
				did = DTF.LoadSingleNoLog("logs/logs.txt");
			}
			// In admin mode entries go only to the file, not to the Unity console.
			if(!isAdmin)
				Debug.Log("Logs: "+ log);
			DTF.SaveSingleNoLog("logs/logs.txt", did+"\n* \n"+DateTime.Now+" : \n"+log+"\n * \n");

		}

		static void ShowDialogC(){

		}

		static void ShowDialogU()
		{

		}


	}
}
