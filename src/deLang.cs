/*
 * Sets each of the 29 fields of labels to German text when applyLanguage runs. enLang, roLang and
 * itLang assign the same static fields, so the texts come from whichever script ran last. In each
 * scene, languageSelect holds all four scripts on one object.
 */
using UnityEngine;

public class deLang : MonoBehaviour {
	public void applyLanguage(string target) {
		// Ends in a space, as the version text does in every language script.
		labels.version = "Version ";
		labels.yes = "Ja";
		labels.confirm_exit = "Möchtest du das Spiel verlassen?";
		labels.server_fail_error = "Der Server ist nicht erreichbar. Versuche es später noch einmal.";
		labels.must_accept_tos = "Du musst die Nutzungsbedingungen akzeptieren.";
		labels.TRAD_HOME_SRVERR_LABEL = "Der Server ist nicht erreichbar. Prüfe deine Verbindung.";
		labels.TRAD_HOME_WRONGUSER_LABEL = "Falscher Benutzername oder falsches Passwort.";
		// Names the US server; only enLang has a method that rewrites this text to name the EU
		// one, so German keeps this wording.
		labels.WRONG_USER_BUT_OTHER = "Dieser Spieler ist nicht auf diesem Server, aber einer mit diesem Namen spielt auf dem US-Server. Dorthin wechseln?";
		labels.WRONG_USER_BUT_OTHER_ACCEPT = "Zum US-Server";
		labels.old_version_warning = "Du spielst eine alte Version des Spiels. Bitte aktualisiere es.";
		labels.old_vresion_block = "Diese Version des Spiels ist zu alt. Aktualisiere es, um zu spielen.";
		// These two pieces take the hours between them: with 3 they give "Du bist noch 3 Stunden
		// gesperrt. Grund: ", followed by the reason.
		labels.you_are_banned_for = "Du bist noch ";
		labels.you_are_banned_for2 = " Stunden gesperrt. Grund: ";
		labels.write_user_into_field = "Schreibe deinen Benutzernamen in das Feld.";
		labels.password_has_been_send = "Dein Passwort wurde an deine E-Mail-Adresse gesendet.";
		labels.user_not_found = "Kein Spieler hat diesen Benutzernamen.";
		labels.register_friend = "Freund (optional)";
		labels.register_friend_no_exists = "Der genannte Freund existiert nicht.";
		labels.register_invalid_user = "Der Benutzername darf nur Buchstaben, Ziffern und Unterstriche enthalten.";
		labels.register_invalid_user_length = "Der Benutzername muss 5 bis 20 Zeichen haben.";
		labels.register_invallid_email = "Die E-Mail-Adresse ist ungültig.";
		labels.register_already_used_email = "Diese E-Mail-Adresse wird bereits verwendet.";
		labels.username_already_taken = "Dieser Benutzername ist bereits vergeben.";
		labels.register_password_doesnt_match = "Die Passwörter stimmen nicht überein.";
		labels.register_password_must_be_between = "Das Passwort muss 5 bis 20 Zeichen haben.";
		labels.block_this_user = "Diesen Benutzer blockieren";
		labels.unblock_this_user = "Diesen Benutzer freigeben";
		labels.blocked_user = "Der Benutzer wurde blockiert.";
		labels.unblocked_user = "Der Benutzer wurde freigegeben.";
	}
}
