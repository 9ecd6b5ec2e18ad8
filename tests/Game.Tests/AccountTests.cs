/*
 * Exercises the account flows end to end: registering, logging on, recovering and changing a
 * password, editing account info, logging out, sending feedback and trying to buy VIP. Each test
 * opens its own TestGame in a using block and drives panels with text commands: "call
 * Panel.Method" runs a handler, "type path text" fills an input field named by its panel path, and
 * "click" presses a control by path or label. Assertions check the screen text these commands
 * return, the stored PlayerPrefs and the server's replies fetched with Ask. Most checks match
 * exact Chinese UI messages, so changing a message text breaks its test.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AccountTests
	{
		// 获取验证码: the server stand-in prints the code it mails.
		static string SendCode(TestGame game)
		{
			// Takes the first run of digits after "validation code" in the text printed by the
			// send click.
			return Regex.Match(game.Printed("call FindPassword.OnSendValidationClick"), @"validation code (\d+)").Groups[1].Value;
		}

		[Fact]
		public void RegisterStoresTheUserOnTheServer()
		{
			using (TestGame game = new TestGame()) {
				// The first registration uses an email address, which is stored as UserId together
				// with the password hash, not the plain password.
				Assert.Contains("注册成功", game.RegisterInTheGame("tom@mail.example", "secret1"));
				Assert.Equal("tom@mail.example", PlayerPrefs.GetString("UserId"));
				Assert.Equal(Common.GetPasswordHash("secret1"), PlayerPrefs.GetString("Password"));
				game.QuitAccount();
				// A phone number is stored under Phone and shown as the user text, after
				// QuitAccount has cleared the first account.
				Assert.Contains("mePanel/userText \"13800001111\"", game.RegisterInTheGame("13800001111", "pass222"));
				Assert.Equal("13800001111", PlayerPrefs.GetString("Phone"));
				// Both accounts log on at the server with their plain passwords; a successful
				// logon answers with JSON, so the reply starts with "{".
				Assert.StartsWith("{", game.Ask("users72.php?action=logon&userid=tom@mail.example&password=secret1"));
				Assert.StartsWith("{", game.Ask("users72.php?action=logon&userid=13800001111&password=pass222"));
			}
		}

		[Fact]
		public void LogonBringsBackNicknameScoreMedalsAndLevels()
		{
			using (TestGame game = new TestGame()) {
				// Local progress is set before registering, so the registration carries it to the
				// server.
				PlayerPrefs.SetInt("Score", 5000);
				PlayerPrefs.SetInt("Gold", 2);
				PlayerPrefs.SetInt("MaxLevel3", 4);
				game.RegisterInTheGame("tom@mail.example", "secret1");
				game.Ask("users72.php?action=nicknamemodify&userid=tom@mail.example&nickname=Tommy");
				game.Ask("newwords.php?action=syncgradenewwordssymbol&userid=tom@mail.example&degreeindex=500&textbook=rj&grade=3&term=1&newwords=apple");
				game.Ask("newwords.php?action=syncgradenewwordslistening&userid=tom@mail.example&degreeindex=100&textbook=rj&grade=3&term=1&newwords=cat");
				game.QuitAccount();
				// Quitting resets Score to its default of 2000. A 5000 shown after the next logon
				// can therefore only come from the server: 5000 saved, 2000 after quit, 5000 after
				// logon.
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));

				// Standard error is captured during logon so that any exception text written there
				// can be checked. It is restored in finally, so a failed logon still leaves the
				// console as it was.
				StringWriter errors = new StringWriter();
				TextWriter stderr = Console.Error;
				Console.SetError(errors);
				string shown;
				try {
					shown = game.LogOnInTheGame("tom@mail.example", "secret1");
				} finally {
					Console.SetError(stderr);
				}
				Assert.Contains("登录成功", shown);
				Assert.Contains("mePanel/userText \"Tommy\"", shown);
				Assert.Contains("mePanel/scoreText \"5000\"", shown);
				Assert.Contains("mePanel/goldText \"2\"", shown);
				Assert.Equal(4, PlayerPrefs.GetInt("MaxLevel3"));
				// The new-word keys are built from the synced fields: degreeindex 500, textbook
				// rj, grade 3 and term 1 give NewWordsSymbol500rj31.
				Assert.Equal("apple", PlayerPrefs.GetString("NewWordsSymbol500rj31"));
				Assert.Equal("cat", PlayerPrefs.GetString("NewWordsListening100rj31"));
				Assert.DoesNotContain("Exception", errors.ToString());
			}
		}

		[Fact]
		public void FindPasswordByEmailSetsANewPasswordThatLogsIn()
		{
			using (TestGame game = new TestGame()) {
				game.RegisterInTheGame("tom@mail.example", "secret1");
				game.QuitAccount();
				// With no one logged on, the exit button leads to the account panel that the next
				// steps type into.
				game.Do("call Me.OnExitClick");
				game.Do("type accountPanel/logonEmailInputField tom@mail.example");
				game.Do("call Account.OnFindPasswordClick");
				game.Do("type findPasswordPanel/inputField tom@mail.example");
				game.Do("type findPasswordPanel/validationInputField " + SendCode(game));
				// The code passes only for the address it was sent to; another test shows the same
				// code failing once the address changes.
				Assert.Contains("验证通过", game.Do("call FindPassword.OnContinueClick"));
				game.Do("type findPasswordPanel/passwordAddPanel/newPasswordInputField newpass9");
				game.Do("type findPasswordPanel/passwordAddPanel/newPassword1InputField newpass9");
				// Confirming the new password also logs the user on, which shows as the exit
				// button reading "退出" and as the stored UserId.
				Assert.Contains("mePanel/exitButton/Text \"退出\"", game.Do("call PasswordAdd.OnOnfirmClick"));
				Assert.Equal("tom@mail.example", PlayerPrefs.GetString("UserId"));
				Assert.Equal(Common.GetPasswordHash("newpass9"), PlayerPrefs.GetString("Password"));
				game.QuitAccount();
				Assert.Contains("登录成功", game.LogOnInTheGame("tom@mail.example", "newpass9"));
			}
		}

		[Fact]
		public void AccountInfoChangesPasswordNicknamePhoneAndCity()
		{
			using (TestGame game = new TestGame()) {
				game.RegisterInTheGame("tom@mail.example", "secret1");
				// The nickname button on the Me panel opens the account info panel; the sub-panels
				// below are reached from there.
				Assert.Contains("accountInfoPanel/headerText \"账户信息\"", game.Do("call Me.OnNicknameModifyClick"));
				game.Do("call AccountInfo.OnChangePasswordClick");
				game.Do("type passwordChangePanel/oldPasswordInputField secret1");
				game.Do("type passwordChangePanel/newPasswordInputField newpass9");
				game.Do("type passwordChangePanel/newPassword1InputField newpass9");
				Assert.Contains("修改密码成功", game.Do("call PasswordChange.OnOnfirmClick"));
				Assert.Equal(Common.GetPasswordHash("newpass9"), PlayerPrefs.GetString("Password"));
				game.Do("call AccountInfo.OnNicknameModifyClick");
				game.Do("type nicknameModifyPanel/inputField 小汤");
				Assert.Contains("accountInfoPanel/userText \"小汤\"", game.Do("call NicknameModify.OnOnfirmClick"));
				game.Do("call AccountInfo.OnEmailAddClick");
				// A phone number typed into the email field is accepted, shown as the email text
				// and stored on the server as the phone.
				game.Do("type emailAddPanel/emailInputField 13800002222");
				Assert.Contains("accountInfoPanel/emailText \"13800002222\"", game.Do("call EmailAdd.OnOnfirmClick"));
				game.Do("call AccountInfo.OnUpdateCityClick");
				// The city is chosen by clicking the province label and then the city label before
				// submitting.
				game.Do("click \"河北省\"");
				game.Do("click \"保定市\"");
				Assert.Contains("accountInfoPanel/cityText \"保定市\"", game.Do("call UpdateCity.OnSubmitClick"));

				string user = game.Ask("users72.php?action=logon&userid=tom@mail.example&password=newpass9");
				Assert.Contains("\"nickname\":\"小汤\"", user);
				Assert.Contains("\"phone\":\"13800002222\"", user);
				Assert.Contains("\"city\":\"保定市\"", game.Ask("achievement.php?action=getranking&start=0&count=50"));
			}
		}

		[Fact]
		public void QuitAccountRestoresDefaultsAndKeepsTheKeptKeys()
		{
			using (TestGame game = new TestGame()) {
				game.RegisterInTheGame("tom@mail.example", "secret1");
				// These values are set after registering so the test can see which ones quitting
				// resets and which it keeps.
				PlayerPrefs.SetInt("Score", 7000);
				PlayerPrefs.SetInt("Rated", 1);
				PlayerPrefs.SetInt("SpellTimes", 5);
				Assert.Contains("确定要退出登录吗？", game.Do("call Me.OnExitClick"));
				Assert.Contains("mePanel/exitButton/Text \"登录\"", game.Do("call TipQuitAccount.OnConfirmClick"));
				Assert.False(PlayerPrefs.HasKey("UserId"));
				// Score and LevelLockedFrom go back to their defaults, while Rated and SpellTimes
				// keep the values set above.
				Assert.Equal(2000, PlayerPrefs.GetInt("Score"));
				Assert.Equal(6, PlayerPrefs.GetInt("LevelLockedFrom"));
				Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
				Assert.Equal(5, PlayerPrefs.GetInt("SpellTimes"));
			}
		}

		[Fact]
		public void FeedbackReachesTheServerAndShowsItsReply()
		{
			using (TestGame game = new TestGame()) {
				// Feedback is sent without logging on, so the server records it under the user id
				// "unknown".
				game.Do("call Welcome.OnSettingsClick");
				game.Do("call Settings.OnFeedbackClick");
				game.Do("type feedbackPanel/inputField good game");
				Assert.Contains("messagePanel/messageText \"感谢您的反馈", game.Do("call Feedback.OnSubmitClick"));
				// Stored feedback is looked up by today's date in yyyy-MM-dd form, so the lookup
				// must run on the same day as the submit.
				string stored = game.Ask("admin.php?action=getfeedbackinfo&date=" + DateTime.Now.ToString("yyyy-MM-dd"));
				Assert.Contains("\"userid\":\"unknown\"", stored);
				Assert.Contains("\"feedback\":\"good game\"", stored);
			}
		}

		[Fact]
		public void VIPPurchaseNeverSucceedsAndTheLockedLevelStaysLocked()
		{
			// The setup command names the junior button JuniorButton, which is the path the later
			// click uses.
			using (TestGame game = new TestGame("degreeSelectPanel/juniorButton name JuniorButton")) {
				game.Do("call Welcome.OnMeClick");
				Assert.Contains("\"    128 元  永久会员\"", game.Do("call Me.OnVIPClick"));
				game.Do("click \"    12 元  会员1个月\"");
				game.Do("call VIPRegister.OnWXPayClick");
				// The wait gives the payment flow time to finish; IsVIP stays false afterwards.
				game.Do("wait 10");
				Assert.False(Common.IsVIP());
				game.Do("call VIPRegister.OnReturnClick");
				game.Do("call Me.OnReturnClick");

				game.Do("call Welcome.OnWordGameClick");
				game.Do("click degreeSelectPanel/JuniorButton");
				string level6 = "levelChoosePanel/levelChooseImage/levelButton(Clone)#6";
				// Level 6 is the sixth cloned level button. Clicking it opens the VIP register
				// tip, whose confirm button leads to the purchase panel.
				Assert.Contains("vipTipRegisterPanel/confrimButton/Text \"升级会员\"", game.Do("click " + level6));
				game.Do("call VIPTipRegister.OnConfirmClick");
				game.Do("click \"    128 元  永久会员\"");
				game.Do("call VIPRegister.OnAliPayClick");
				game.Do("wait 10");
				Assert.False(Common.IsVIP());
				game.Do("call VIPRegister.OnReturnClick");
				// After the second failed purchase, the same level still shows the VIP tip.
				Assert.Contains("vipTipRegisterPanel/confrimButton/Text \"升级会员\"", game.Do("click " + level6));
			}
		}

		[Fact]
		public void RegisterChecksEmptyBadEmailShortPasswordProtocolAndExistingAccount()
		{
			using (TestGame game = new TestGame()) {
				game.Do("call Welcome.OnMeClick");
				game.Do("call Me.OnExitClick");
				game.Do("call Account.OnCreateAccountClick");
				// An empty form shows no message at all.
				Assert.DoesNotContain("accountPanel/messageText", game.Do("call Account.OnRegisterClick"));
				Assert.Contains("您输入的手机号或者邮箱有误", game.RegisterInTheGame("tom@mail", "secret1"));
				Assert.Contains("密码至少需要6位", game.RegisterInTheGame("tom@mail.example", "123"));
				// The protocol box is clicked twice: the first click clears it and the second
				// ticks it again, so the final register goes through.
				game.Do("type accountPanel/registerPasswordInputField secret1");
				game.Do("call Account.OnProtocolSelectClick");
				Assert.Contains("请选择我已阅读并接受注册协议", game.Do("call Account.OnRegisterClick"));
				game.Do("call Account.OnProtocolSelectClick");
				game.Do("call Account.OnRegisterClick");
				game.QuitAccount();
				// A second registration for an existing address is refused, and nothing is left
				// logged on.
				Assert.Contains("该账号已经存在", game.RegisterInTheGame("tom@mail.example", "other12"));
				Assert.False(PlayerPrefs.HasKey("UserId"));
			}
		}

		[Fact]
		public void GuestRegisteringAnExistingAccountKeepsTheGuestAccount()
		{
			using (TestGame game = new TestGame()) {
				game.RegisterOnServer("tom@mail.example", "secret1");
				// The user is logged on as a guest before trying to register an address that
				// already exists.
				game.RegisterOnServerAndLogOn("U123456", "guest12");
				Assert.Contains("该账号已经存在", game.RegisterInTheGame("tom@mail.example", "other12"));
				// The refused registration leaves the guest's UserId and server account as they
				// were.
				Assert.Equal("U123456", PlayerPrefs.GetString("UserId"));
				Assert.StartsWith("{", game.Ask("users72.php?action=logon&userid=U123456&password=guest12"));
			}
		}

		[Fact]
		public void LogonAnswersNoUserIdAndWrongPassword()
		{
			using (TestGame game = new TestGame()) {
				game.Do("call Welcome.OnMeClick");
				// An unknown id and a wrong password give different messages, and neither logs
				// anyone on.
				Assert.Contains("该账号不存在", game.LogOnInTheGame("13900009999", "secret1"));
				game.RegisterInTheGame("tom@mail.example", "secret1");
				game.QuitAccount();
				Assert.Contains("账号密码输入有误", game.LogOnInTheGame("tom@mail.example", "wrong12"));
				Assert.False(PlayerPrefs.HasKey("UserId"));
			}
		}

		[Fact]
		public void FindPasswordChecksCodeAddressAndUnknownAccount()
		{
			using (TestGame game = new TestGame()) {
				game.Do("call Welcome.OnMeClick");
				game.Do("call Me.OnExitClick");
				game.Do("type accountPanel/logonEmailInputField ann@mail.example");
				game.Do("call Account.OnFindPasswordClick");
				// Continuing before any code has been sent is refused with a prompt to get one
				// first.
				Assert.Contains("请先获取验证码", game.Do("call FindPassword.OnContinueClick"));
				game.Do("type findPasswordPanel/inputField ann@mail");
				Assert.Contains("邮箱输入有误", game.Do("call FindPassword.OnSendValidationClick"));
				game.Do("type findPasswordPanel/inputField ann@mail.example");
				string code = SendCode(game);
				// A wrong code fails, while the real one still passes later.
				game.Do("type findPasswordPanel/validationInputField 000000");
				Assert.Contains("验证失败", game.Do("call FindPassword.OnContinueClick"));
				game.Do("type findPasswordPanel/validationInputField " + code);
				game.Do("call FindPassword.OnContinueClick");
				game.Do("type findPasswordPanel/passwordAddPanel/newPasswordInputField newpass9");
				game.Do("type findPasswordPanel/passwordAddPanel/newPassword1InputField newpass9");
				// An unregistered address gets through code checking and fails only at the final
				// confirm.
				Assert.Contains("该账号不存在", game.Do("call PasswordAdd.OnOnfirmClick"));
			}
		}

		[Fact]
		public void FindPasswordRefusesTheCodeForAnotherAddress()
		{
			using (TestGame game = new TestGame()) {
				game.RegisterOnServer("ann@mail.example", "secret1");
				game.RegisterOnServer("bob@mail.example", "secret1");
				game.Do("call Welcome.OnMeClick");
				game.Do("call Me.OnExitClick");
				game.Do("type accountPanel/logonEmailInputField ann@mail.example");
				game.Do("call Account.OnFindPasswordClick");
				game.Do("type findPasswordPanel/inputField ann@mail.example");
				string code = SendCode(game);
				// The address is changed after the code was sent, so the code no longer matches
				// it.
				game.Do("type findPasswordPanel/inputField bob@mail.example");
				game.Do("type findPasswordPanel/validationInputField " + code);
				Assert.Contains("验证失败", game.Do("call FindPassword.OnContinueClick"));
			}
		}

		[Fact]
		public void AccountInfoChecksOldPasswordAndAddress()
		{
			using (TestGame game = new TestGame()) {
				game.RegisterInTheGame("13800001111", "secret1");
				game.Do("call Me.OnNicknameModifyClick");
				game.Do("call AccountInfo.OnChangePasswordClick");
				game.Do("type passwordChangePanel/oldPasswordInputField wrong12");
				game.Do("type passwordChangePanel/newPasswordInputField newpass9");
				game.Do("type passwordChangePanel/newPassword1InputField newpass9");
				// A wrong old password is rejected; the last assertion checks that the stored hash
				// is still that of secret1.
				Assert.Contains("当前密码输入错误", game.Do("call PasswordChange.OnOnfirmClick"));
				game.Do("call PasswordChange.OnCancelClick");
				game.Do("call AccountInfo.OnEmailAddClick");
				game.Do("type emailAddPanel/emailInputField tom@mail");
				// The email field uses the same check as registration and shows the same message
				// for an address without a domain.
				Assert.Contains("您输入的手机号或者邮箱有误", game.Do("call EmailAdd.OnOnfirmClick"));
				Assert.Equal(Common.GetPasswordHash("secret1"), PlayerPrefs.GetString("Password"));
			}
		}
	}
}
