/// <summary>
/// The interface's texts; the language scripts fill them.
/// </summary>
public class labels {
	/// <summary>
	/// Static, so every scene reads whatever the most recent language script wrote; each field is
	/// null until something sets it.
	/// </summary>
	public static string version, yes, confirm_exit, server_fail_error, must_accept_tos;
	public static string TRAD_HOME_SRVERR_LABEL, TRAD_HOME_WRONGUSER_LABEL;
	public static string WRONG_USER_BUT_OTHER, WRONG_USER_BUT_OTHER_ACCEPT;
	public static string old_version_warning, old_vresion_block;
	/// <summary>
	/// Two pieces of one sentence, with the number of hours placed between them.
	/// </summary>
	public static string you_are_banned_for, you_are_banned_for2;
	public static string write_user_into_field, password_has_been_send, user_not_found;
	public static string register_friend, register_friend_no_exists, register_invalid_user, register_invalid_user_length;
	public static string register_invallid_email, register_already_used_email, username_already_taken;
	public static string register_password_doesnt_match, register_password_must_be_between;
	public static string block_this_user, unblock_this_user, blocked_user, unblocked_user;
}
