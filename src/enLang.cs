/*
 * Sets all 29 fields of labels to English text. usaCustomLoginLang then rewrites the two texts
 * about the other server so they name the EU server instead of the US one. The other language
 * scripts write the same static fields, so the last one to run decides the wording.
 */
using UnityEngine;

public class enLang : MonoBehaviour {
	public void applyLanguage(string target) {
		labels.version = "Version ";
		labels.yes = "Yes";
		labels.confirm_exit = "Do you want to leave the game?";
		labels.server_fail_error = "The server could not be reached. Try again later.";
		labels.must_accept_tos = "You must accept the Terms of Service.";
		labels.TRAD_HOME_SRVERR_LABEL = "The server could not be reached. Check your connection.";
		labels.TRAD_HOME_WRONGUSER_LABEL = "Wrong username or password.";
		labels.WRONG_USER_BUT_OTHER = "This player is not on this server, but one with this name plays on the US server. Go there?";
		labels.WRONG_USER_BUT_OTHER_ACCEPT = "Go to the US server";
		labels.old_version_warning = "You are playing an old version of the game. Please update it.";
		labels.old_vresion_block = "This version of the game is too old. Update it to play.";
		// With 3 placed between the two pieces, they read "You are banned for 3 more hours.
		// Reason: ", followed by the reason.
		labels.you_are_banned_for = "You are banned for ";
		labels.you_are_banned_for2 = " more hours. Reason: ";
		labels.write_user_into_field = "Write your username into the field.";
		labels.password_has_been_send = "Your password has been sent to your e-mail.";
		labels.user_not_found = "No player has this username.";
		labels.register_friend = "Friend (optional)";
		labels.register_friend_no_exists = "The friend you named does not exist.";
		labels.register_invalid_user = "The username may hold only letters, digits and underscores.";
		labels.register_invalid_user_length = "The username must have 5 to 20 characters.";
		labels.register_invallid_email = "The e-mail address is not valid.";
		labels.register_already_used_email = "This e-mail address is already used.";
		labels.username_already_taken = "This username is already taken.";
		labels.register_password_doesnt_match = "The passwords do not match.";
		labels.register_password_must_be_between = "The password must have 5 to 20 characters.";
		labels.block_this_user = "Block this user";
		labels.unblock_this_user = "Unblock this user";
		labels.blocked_user = "The user has been blocked.";
		labels.unblocked_user = "The user has been unblocked.";
	}

	// The US server's login texts: the other server is the EU one.
	public void usaCustomLoginLang() {
		// Calling this after applyLanguage swaps both texts to the EU server; running
		// applyLanguage again puts the US wording back, so the order of the two calls decides
		// which server they name.
		labels.WRONG_USER_BUT_OTHER = "This player is not on this server, but one with this name plays on the EU server. Go there?";
		labels.WRONG_USER_BUT_OTHER_ACCEPT = "Go to the EU server";
	}
}
