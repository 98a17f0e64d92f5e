/*
 * Sets all 29 fields of labels to Italian text. As with the other language scripts, the static
 * fields keep whatever the most recent script wrote.
 */
using UnityEngine;

public class itLang : MonoBehaviour {
	public void applyLanguage(string target) {
		labels.version = "Versione ";
		labels.yes = "Sì";
		labels.confirm_exit = "Vuoi uscire dal gioco?";
		labels.server_fail_error = "Il server non è raggiungibile. Riprova più tardi.";
		labels.must_accept_tos = "Devi accettare i Termini di servizio.";
		labels.TRAD_HOME_SRVERR_LABEL = "Il server non è raggiungibile. Controlla la connessione.";
		labels.TRAD_HOME_WRONGUSER_LABEL = "Nome utente o password errati.";
		// Names the US server, like the German and Romanian texts; only enLang has a method that
		// switches it to the EU one.
		labels.WRONG_USER_BUT_OTHER = "Questo giocatore non è su questo server, ma uno con questo nome gioca sul server US. Andarci?";
		labels.WRONG_USER_BUT_OTHER_ACCEPT = "Vai al server US";
		labels.old_version_warning = "Stai giocando una vecchia versione del gioco. Aggiornala.";
		labels.old_vresion_block = "Questa versione del gioco è troppo vecchia. Aggiornala per giocare.";
		// With 3 placed between the two pieces, they read "Sei bannato per altre 3 ore. Motivo: ",
		// followed by the reason.
		labels.you_are_banned_for = "Sei bannato per altre ";
		labels.you_are_banned_for2 = " ore. Motivo: ";
		labels.write_user_into_field = "Scrivi il tuo nome utente nel campo.";
		labels.password_has_been_send = "La password è stata inviata alla tua e-mail.";
		labels.user_not_found = "Nessun giocatore ha questo nome utente.";
		labels.register_friend = "Amico (facoltativo)";
		labels.register_friend_no_exists = "L'amico indicato non esiste.";
		labels.register_invalid_user = "Il nome utente può contenere solo lettere, cifre e trattini bassi.";
		labels.register_invalid_user_length = "Il nome utente deve avere da 5 a 20 caratteri.";
		labels.register_invallid_email = "L'indirizzo e-mail non è valido.";
		labels.register_already_used_email = "Questo indirizzo e-mail è già usato.";
		labels.username_already_taken = "Questo nome utente è già preso.";
		labels.register_password_doesnt_match = "Le password non coincidono.";
		labels.register_password_must_be_between = "La password deve avere da 5 a 20 caratteri.";
		labels.block_this_user = "Blocca questo utente";
		labels.unblock_this_user = "Sblocca questo utente";
		labels.blocked_user = "L'utente è stato bloccato.";
		labels.unblocked_user = "L'utente è stato sbloccato.";
	}
}
