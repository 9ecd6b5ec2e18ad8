/*
 * Drives one numbered button on the new-words level choose panel. It shows the button as locked or
 * numbered from VIP status and level. A click either opens the VIP register panel or passes the
 * level to NewWordsLevelChoose.EnterGame. NewWordsLevelChoose sets gameManager and level before
 * SetLevelButton runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class NewWordsLevelButton : MonoBehaviour {

		public GameManager gameManager { get; set; }

		/// <summary>
		/// One-based level number, set to index + 1 by the panel's button loop; it drives both the
		/// lock check and the label.
		/// </summary>
		public int level;

		// Use this for initialization
		void Start () {
				gameObject.GetComponent<Button>().onClick.AddListener(() => {
						OnClick(gameObject);
				});

				// Adjust font size
				int fontSize = level >= 1000 ? 52 : 60;
				Common.SetFontSizeByPixel(gameObject, fontSize);
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		/// <summary>
		/// A locked level stops here after opening the VIP panel, so EnterGame only ever receives
		/// levels the user may play.
		/// </summary>
		public void OnClick(GameObject go) {
				if (IsLockNonVIP()) {
						ShowVIPRegister();
						return;
				}

				gameManager.newWordsLevelChoosePanel.GetComponent<NewWordsLevelChoose>().EnterGame(level);
		}

		private void ShowVIPRegister() {
				string userType = PlayerPrefs.GetString("UserType");

				// Set VIP message
				string newWordsScene = gameManager.scene.Contains("NewWords") ? "生词" : string.Empty;
				// The scene-specific word is inserted only when gameManager.scene contains
				// "NewWords"; otherwise an empty string goes in its place.
				string text1 = "当前用户类型为" + Common.GetUserTypeName(userType) + "用户，升级为会员用户可解锁所有" + 
					newWordsScene + "关卡。";

				// Show VIP register panel
				VIPTipRegister vipTipRegister = gameManager.vipTipRegisterPanel.GetComponent<VIPTipRegister>();
				vipTipRegister.gameManager = gameManager;
				// Tags the VIP panel with the scene, e.g. scene "CourseNewWords" gives
				// "NewWordsLevelChoose_CourseNewWords".
				vipTipRegister.from = "NewWordsLevelChoose_" + gameManager.scene;
				vipTipRegister.displayFrom = "LevelChoose";
				vipTipRegister.SetTexts(text1, 0.19f);
				vipTipRegister.PlayInAnimation();
		}

		public void SetLevelButton() {
				if (IsLockNonVIP()) {
						// Lock level button
						gameObject.GetComponent<Image>().sprite = Resources.Load("bg_lockedlevelbutton2", 
								typeof(Sprite)) as Sprite;
						gameObject.GetComponentInChildren<Text>().text = string.Empty;
				} else {
						// Unlock level button
						gameObject.GetComponent<Image>().sprite = Resources.Load("bg_levelpassedbutton", 
								typeof(Sprite)) as Sprite;
						gameObject.GetComponentInChildren<Text>().text = level.ToString();
				}
		}

		/// <summary>
		/// Locked only for a non-VIP user at or past Common.newWordsLevelLockedFrom; e.g. with that
		/// threshold at 10, level 9 stays open and level 10 locks.
		/// </summary>
		private bool IsLockNonVIP() {
				if (Common.IsVIP() == false && level >= Common.newWordsLevelLockedFrom) {
						return true;
				} else {
						return false;
				}
		}
}
