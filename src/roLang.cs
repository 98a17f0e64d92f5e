/*
 * Sets all 29 fields of labels to Romanian text. enLang, deLang and itLang assign the same static
 * fields, so the texts in use come from whichever script ran last.
 */
using UnityEngine;

public class roLang : MonoBehaviour {
	public void applyLanguage(string target) {
		// Ends in a space, like the version text in the other language scripts.
		labels.version = "Versiunea ";
		labels.yes = "Da";
		labels.confirm_exit = "Vrei să ieși din joc?";
		labels.server_fail_error = "Serverul nu poate fi contactat. Încearcă mai târziu.";
		labels.must_accept_tos = "Trebuie să accepți Termenii și condițiile.";
		labels.TRAD_HOME_SRVERR_LABEL = "Serverul nu poate fi contactat. Verifică-ți conexiunea.";
		labels.TRAD_HOME_WRONGUSER_LABEL = "Utilizator sau parolă greșită.";
		// Names the US server; only enLang has a method that rewrites this text to name the EU
		// one.
		labels.WRONG_USER_BUT_OTHER = "Acest jucător nu este pe acest server, dar unul cu acest nume joacă pe serverul US. Mergi acolo?";
		labels.WRONG_USER_BUT_OTHER_ACCEPT = "Mergi pe serverul US";
		labels.old_version_warning = "Joci o versiune veche a jocului. Te rugăm să o actualizezi.";
		labels.old_vresion_block = "Această versiune a jocului este prea veche. Actualizează jocul ca să joci.";
		// With 3 placed between the two pieces, they read "Ești banat încă 3 ore. Motiv: ",
		// followed by the reason.
		labels.you_are_banned_for = "Ești banat încă ";
		labels.you_are_banned_for2 = " ore. Motiv: ";
		labels.write_user_into_field = "Scrie numele de utilizator în câmp.";
		labels.password_has_been_send = "Parola a fost trimisă pe e-mail.";
		labels.user_not_found = "Niciun jucător nu are acest nume.";
		labels.register_friend = "Prieten (opțional)";
		labels.register_friend_no_exists = "Prietenul numit nu există.";
		labels.register_invalid_user = "Numele poate conține doar litere, cifre și liniuțe jos.";
		labels.register_invalid_user_length = "Numele trebuie să aibă între 5 și 20 de caractere.";
		labels.register_invallid_email = "Adresa de e-mail nu este validă.";
		labels.register_already_used_email = "Această adresă de e-mail este deja folosită.";
		labels.username_already_taken = "Acest nume este deja folosit.";
		labels.register_password_doesnt_match = "Parolele nu se potrivesc.";
		labels.register_password_must_be_between = "Parola trebuie să aibă între 5 și 20 de caractere.";
		labels.block_this_user = "Blochează utilizatorul";
		labels.unblock_this_user = "Deblochează utilizatorul";
		labels.blocked_user = "Utilizatorul a fost blocat.";
		labels.unblocked_user = "Utilizatorul a fost deblocat.";
	}
}
