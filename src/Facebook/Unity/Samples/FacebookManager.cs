/*
 * Wraps the Facebook SDK for login, logout, photo and text sharing and opening a page, and keeps
 * the login buttons in step with the login state. Only one instance survives scene loads. Sharing
 * and page actions need a login first; when none exists they call FacebookLogin. The flags
 * isOpenPage, isShareTextPost and isLogin, set by the action that started the login, tell
 * LoginCallback which action to resume. Both posting calls report through PhotoCallback, which
 * ends the loading gear started with each post. OnApplicationPause records when the app leaves the
 * foreground, and both the page opening coroutine and the page visit reward read that.
 */
namespace Facebook.Unity.Samples
{

	using Facebook.Unity;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;

	public class FacebookManager : MonoBehaviour
	{

		public PopUpInfo popUpInfo;

		public Language_MainMenu langMain;

		public Language_Options langOptions;

		public GameObject loadingGear;

		private bool isInit;
		
		private static bool otisaoDaLajkuje = false;
		
		public static string IDstranice = string.Empty;

		private static bool lajkovao = false;

		private static int nagrada = 0;

		public static bool Ulogovan = false;

		DateTime timeToShowNextElement;

		bool leftApp;

		bool callLogin;

		int count;

		public static string lokacijaProvere = "Shop";

		public Image uiImgShare;

		private static bool isOpenPage;

		private static bool isLogin = false;

		private bool isAlreadyCallGetPermisson;

		private bool isShareTextPost;

		public string textToShare = string.Empty;

		/// <summary>
		/// Each login button carries two inspector listeners: index 0 fires only while logged out
		/// and index 1 only while logged in, so one button does login or logout as the state
		/// requires. The language scripts then redraw the label from LanguageManager.logInStatus.
		/// </summary>
		public void SetLoginButtonText(){

			if(FB.IsLoggedIn){
				LanguageManager.logInStatus = LanguageManager.logOut;

				langOptions.btnLogIn.onClick.SetPersistentListenerState(0,UnityEventCallState.Off);
				langOptions.btnLogIn.onClick.SetPersistentListenerState(1,UnityEventCallState.RuntimeOnly);

				langMain.btnLogIn.onClick.SetPersistentListenerState(0,UnityEventCallState.Off);
				langMain.btnLogIn.onClick.SetPersistentListenerState(1,UnityEventCallState.RuntimeOnly);

				langMain.imgLogIn.enabled = false;
				langMain.imgLogOut.enabled = true;


			}else{
				LanguageManager.logInStatus = LanguageManager.logIn;

				langOptions.btnLogIn.onClick.SetPersistentListenerState(0,UnityEventCallState.RuntimeOnly);
				langOptions.btnLogIn.onClick.SetPersistentListenerState(1,UnityEventCallState.Off);

				langMain.btnLogIn.onClick.SetPersistentListenerState(0,UnityEventCallState.RuntimeOnly);
				langMain.btnLogIn.onClick.SetPersistentListenerState(1,UnityEventCallState.Off);

				langMain.imgLogIn.enabled = true;
				langMain.imgLogOut.enabled = false;
			}

			langOptions.OnLanguageChange();
			langMain.OnLanguageChange();
		}





		void StartLoadingAnimation(){
			loadingGear.SetActive(true);
			loadingGear.GetComponent<Animation>().Play("Loading0-360");
		}

		void StopLoadingAnimation(){
			loadingGear.GetComponent<Animation>().Stop("Loading0-360");
			loadingGear.SetActive(false);
		}

		private void Awake()
		{
			DontDestroyOnLoad(this.gameObject);
			// Another instance already exists, so this one destroys itself.
			if(FindObjectsOfType(this.GetType()).Length > 1)
			{
				Destroy(this.gameObject);
			}

			FB.Init(this.OnInitComplete, this.OnHideUnity,null);

			if(FB.IsLoggedIn){
				Ulogovan = true;
				Debug.Log("Ulogovan: "+ Ulogovan);
			}else{
				Ulogovan = false;
				Debug.Log("Ulogovan: "+ Ulogovan);
			}

			// Hides the gear so it shows only while a post is in progress.
			StopLoadingAnimation();
		}

		void Start(){
			SetLoginButtonText();
		}

		private void OnInitComplete()
		{

			Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
			isInit = true;

			// If AutoLogin was called before init finished, it set callLogin, so the login runs
			// now.
			if(callLogin)UserLogin();
		}

		private void OnHideUnity(bool isGameShown)
		{
			Debug.Log("Is game showing? " + isGameShown);
		}

		public void FacebookLogin(){
			var perms = new List<string>(){"email"};
			FB.LogInWithReadPermissions(perms, LoginCallback);
		}

		public void AutoLogin(){
			
			if(isInit)
				UserLogin();
			else
				callLogin = true;
		}

		public void SetLogedIn(){

			if (!PlayerPrefs.HasKey("LogInPrice")) {
			}

			SetLoginButtonText();
			Debug.Log("Login successfull");
		}

		private void ShowLoginPopUp(){
			Debug.Log("ShowLoginPopUp()");

			// While the app is in the background, the alert is retried once a second until the app
			// returns.
			if(!leftApp)popUpInfo.ShowAlert(LanguageManager.loginSuccesufull);
			else Invoke("ShowLoginPopUp",1);
		}

		public void UserLogin() {
			isLogin = true;
			FacebookLogin();
		}

		//sign out result
		public void UserLogOut()
		{
			//sign out
			FB.LogOut();
			// Counts the polls of OnLogoutComplete, which checks once a second and stops after ten
			// repeats, so there are at most eleven checks. If the user is still logged in after
			// that, the buttons stay unchanged.
			count = 0;

			//update UI to login state
			Invoke("OnLogoutComplete",1);
		}

		public void OnLogoutComplete(){
			if(FB.IsLoggedIn){

				if(count < 10){
					count++;
					Invoke("OnLogoutComplete",1);
				}

			}else{
				SetLoginButtonText();
			}
		}

		public void LoginCallback(ILoginResult result)
		{
			Debug.Log ("LoginCallback");
			if(result.Error != null){
				Debug.Log("Login error: " + result.Error);
				popUpInfo.ShowAlert(result.Error.ToString());
			}else{

				if (!FB.IsLoggedIn)
				{
					Debug.Log("Login canceled by user");
				}else{
					SetLogedIn();
					
					// isLogin is true only for a plain UserLogin. Otherwise a share or page action
					// started this login, and it resumes here, checked in the order page, text
					// post, photo.
					if(!isLogin){

						if(isOpenPage) OpenPage();

						else if(isShareTextPost) ShareTextPost();
						else{
							Debug.Log ("__________SharePost()__________LoginCallback");
							SharePost();
						}
					}else popUpInfo.ShowAlert(LanguageManager.loginSuccesufull);
				}
			}
		}

		private void UploadPhotoOnFacebook(){

			Texture2D texture = uiImgShare.sprite.texture;
			byte [] bytes = texture.EncodeToPNG();
			if(texture == null){
				Debug.Log("Textura je prazna");
			}else{
				Debug.Log("Textura je :" +bytes.Length.ToString());
			}

			// The picture sent is the texture behind uiImgShare's sprite, as PNG bytes in the
			// multipart field photo, with textToShare as the message.
			WWWForm wwwForm = new WWWForm();
			wwwForm.AddBinaryData("photo", bytes, "screenshoot.png");
			wwwForm.AddField("message", textToShare);

			FB.API("me/photos",HttpMethod.POST, PhotoCallback,wwwForm);
			Debug.Log("UploadPhotoOnFacebook " + textToShare);
			// The gear starts after the request is sent, and PhotoCallback stops it for both photo
			// and text posts.
			StartLoadingAnimation();
		}

		private void PhotoCallback(IGraphResult result)
		{
			if(result.Error == null){
				popUpInfo.ShowAlert(LanguageManager.postImage);
			}else{
				Debug.Log("result.Error: " + result.Error);
				popUpInfo.ShowAlert(result.Error.ToString());
			}
			StopLoadingAnimation();
			Debug.Log("PhotoCallback : " + result.ToString());
		}

		public void SharePost(string text){
			textToShare = text;

			Debug.Log ("__________SharePost()__________SharePost");
			
			SharePost();
		}

		public void SharePost(){
			Debug.Log ("__________SharePost()");

			// Clears the other flags so that a login this call triggers resumes the photo share.
			isShareTextPost = false;
			isOpenPage = false;
			isLogin = false;
			if (FB.IsLoggedIn) {

				FB.API("/me/permissions", HttpMethod.GET,delegate(IGraphResult response){
					
					Debug.Log("SharePost() : "+ response.RawResult);
					var jsonData = MiniJSON.Json.Deserialize(response.RawResult) as Dictionary<string, object>;
					
					// Stays true only when publish_actions is missing from the list.
					bool requestLogIn = true;
					foreach (Dictionary<string,object> item in (List<object>)jsonData["data"]) {
						if(item["permission"].ToString() == "publish_actions"){
							if(item["status"].ToString() == "granted") {
								isAlreadyCallGetPermisson = false;
								UploadPhotoOnFacebook();
								return;
							}else{
								// The flag lets the request run only once. A declined request
								// comes back through LoginCallback into SharePost, which then
								// clears the flag and stops instead of asking again without end.
								// Example: declined once, the flag becomes true and a request is
								// made; declined again, the flag becomes false and no request is
								// made.
								if(!isAlreadyCallGetPermisson){
									isAlreadyCallGetPermisson = true;
									requestLogIn = false;
									var perms = new List<string>(){"publish_actions"};
									FB.LogInWithPublishPermissions(perms, LoginCallback);
								}else{
									requestLogIn = false;
									isAlreadyCallGetPermisson = false;
								}
							}
							break;
						}
					}

					// Permission not listed at all: ask for it once, then clear the flag on the
					// next pass. A request just made keeps its flag.
					if(requestLogIn && !isAlreadyCallGetPermisson){
						isAlreadyCallGetPermisson = true;
						var perms = new List<string>(){"publish_actions"};
						FB.LogInWithPublishPermissions(perms, LoginCallback);
					}else if(requestLogIn){
						isAlreadyCallGetPermisson = false;
					}

				},null);
			}else{
				FacebookLogin();
			}
		}

		public void ShareTextPost(){
			isShareTextPost = true;
			isOpenPage = false;
			isLogin = false;
			if(FB.IsLoggedIn){
				WWWForm wwwForm = new WWWForm();
				wwwForm.AddField("message", textToShare);
				// Text posts reuse PhotoCallback, so a success shows the postImage alert too.
				FB.API("me/feed",HttpMethod.POST, PhotoCallback,wwwForm);
				Debug.Log("ShareTextPost " + textToShare);
				StartLoadingAnimation();
			}else{
				FacebookLogin();
			}
		}

		public void OpenPage(){
			
			isOpenPage = true;
			isShareTextPost = false;
			isLogin = false;

			if(FB.IsLoggedIn){
				// Marks a pending page visit, which OnApplicationPause rewards when the app
				// resumes.
				otisaoDaLajkuje = true;

				PlayerPrefs.SetInt("otisaoDaLajkuje",nagrada);
				PlayerPrefs.SetString("IDstranice",IDstranice);
				PlayerPrefs.Save();

				IDstranice = "YOUR_PAGE_ID";
				nagrada = 120;
				
				StartCoroutine(otvaranjeStranice("https://www.facebook.com/pages/YOUR_PAGE_NAME/YOUR_PAGE_ID"));
			}else{

				FacebookLogin();
			}
		}

		IEnumerator otvaranjeStranice(string url){

			// Cleared first so that only a pause after this point counts as the native app
			// opening.
			leftApp = false;
			Application.OpenURL("fb://page/"+IDstranice);
			Debug.Log("poceo da otvara");
			
			timeToShowNextElement = DateTime.Now.AddSeconds(1);
			
			// Yields one frame at a time for about one second, so a switch to the native app can
			// pause the game first.
			while (DateTime.Now < timeToShowNextElement)
			{
				// Wait until the desired 1 second passes
				yield return null;
			}
			
			if(leftApp){
				leftApp = false;
				Debug.Log("ima facebook aplikaciju trebalo bi");
			}else{
				Application.OpenURL(url);
				Debug.Log("nema facebook aplikaciju izgleda, otvara url");
			}
		}
		
		void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus == false)
			{
				//The game has just resumed from the paused state
				
				if(otisaoDaLajkuje){
					// LikeStranica is written once and never cleared here, so the pending keys are
					// removed and the buttons refreshed only on the first resume that qualifies.
					if (!PlayerPrefs.HasKey("LikeStranica")) {

						Debug.Log("STVARNO LAJKOVAO, TREBA DA SE ISPOSHTUJE!");

						if (PlayerPrefs.HasKey("otisaoDaLajkuje"))
						{
							PlayerPrefs.DeleteKey("otisaoDaLajkuje");
							PlayerPrefs.DeleteKey("IDstranice");
						}

						PlayerPrefs.SetInt("LikeStranica",1);
						PlayerPrefs.Save();

						SetLoginButtonText();
					}else{
						Debug.Log("Vec lajkovao, ne moze 100 puta");
					}
				}
				leftApp = false;
			}else{
				//The game is being paused
				leftApp = true;

				if(otisaoDaLajkuje){
					Debug.Log("Trenutno lajkuje...");
				}
			}
		}

	}
}
