/*
 * Loads the signed-in player's state from the game server into static profile fields and into
 * per-instance lists that other scene objects read. Start calls downloadData, which posts the
 * stored ID and password, and storeAllDetailsCheck polls that request until it is done, then hands
 * the text to storeAllDetails on a worker thread. The worker sets LOADED_USER only after every
 * list is filled, and main-thread polls (UserLoaded, updateHeader) wait for that flag before they
 * touch the UI. Catalog data such as cities, trucks and cargos is saved as XML strings in
 * PlayerPrefs after a server load. On later runs it is read back from those strings, and the
 * server is sent a "mandatory" request.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;
using System.Text;
using UnityEngine.UI;

public class User : MonoBehaviour
{
    public firstSettingsPanel fsp;
    public News newsCtrl;
    /// <summary>
    /// Sent as the "pass" form field, with RUNNING_ID as "userID", on every downloadData request.
    /// </summary>
    public static string RUNNING_PASS;
    /// <summary>
    /// Set by downloadData and polled by storeAllDetailsCheck, so only one request is tracked at a
    /// time; a new call replaces the one being watched.
    /// </summary>
    WWW response;
    public mapController mapControllerObjEU, mapControllerObjUS;
    /// <summary>
    /// Cleared on the main thread just before the parse thread starts and set by that thread as its
    /// last step, so pollers see true only once the lists are complete.
    /// </summary>
    public static bool LOADED_USER;

    public static string username, companyName, email;
    public static int money, VDPoints, drivers_premium, table_premium, speedlimit_premium, radar_premium, id_partnership;
    public static string partnership;
    public static float rating;
    public static int last_truck_bought, last_driver_hired, snd_truck;
    public static int total_trucks_number, trucks_number, drivers_number;
    public static int contracts_number, city_id;
    public static int active_contract, km, rank, last_first_settings;
    public static int premium_visible;
    public static string profile_text;
    public static string lastPMLoaded;
    /// <summary>
    /// Each is true when the matching character of the part_perm string, in order C, I, M, P, is
    /// "1".
    /// </summary>
    public static bool C, I, M, P;

    public static int r_food, r_fuel, r_service, r_offers, bank_total, bank_daily;
    public static int tax_residual, tax_next_pay;
    public static int tutorial;
    public static string december;
    public static string advent_calendar;
    public static int nextTreasureFinished, currentTreasureStep;
    public static int bank_deposit, last_deposit;
    public static string vtm_android, vtm_ios;


    public UIInput linkAdInput;
    public UILabel linkAdLabel;
    public GameObject adReff;
    public GameObject pcChat;
    public GameObject mobileChat,reactivateChat;
    public GameObject adventCalendarButton,vtmButton;
    /// <summary>
    /// Becomes true once cached catalogs are found in PlayerPrefs and is never cleared here; it
    /// decides whether catalogs are parsed from the cache strings and whether updateHeader writes
    /// them back.
    /// </summary>
    bool savedData;
    /// <summary>
    /// Reused for every download; LoadXml replaces its previous content.
    /// </summary>
    XmlDocument getXml = new XmlDocument();
    /// <summary>
    /// Copies the response text for the worker thread, which cannot be handed arguments through
    /// ThreadStart.
    /// </summary>
    string parserResponse = string.Empty, tempString;
    /// <summary>
    /// Each holds a catalog as one "&lt;all&gt;…&lt;/all&gt;" XML string, either read from
    /// PlayerPrefs or rebuilt from the server response for saving.
    /// </summary>
    string prefs_city, prefs_distance_city, prefs_trailer_list,prefs_truck_list, prefs_engine_list, prefs_cargo_list;
    /// <summary>
    /// The argument of the last downloadData call; the worker reads it to decide whether anything
    /// beyond user_details is parsed.
    /// </summary>
    string selectedSpecific = string.Empty;
    /// <summary>
    /// storeAllDetails appends to these lists and nothing in this class clears them, other than
    /// deleteContract removing a single contract.
    /// </summary>
    public List<userTrucks> trucks = new List<userTrucks>();
    public List<userDrivers> drivers = new List<userDrivers>();
    public List<userContracts> contracts = new List<userContracts>();
    public List<trailers> trailers = new List<trailers>();
    public List<distances> dist = new List<distances>();
    public List<cities> city = new List<cities>();
    public List<userTrailers> usrTrailers = new List<userTrailers>();
    public List<trucksList> trucks_list = new List<trucksList>();
    public List<truckEnginesList> engines_list = new List<truckEnginesList>();
    public List<cargoList> cargo_list = new List<cargoList>();
    public List<privateMsgList> PMs = new List<privateMsgList>();
    public List<string> blockedUsers = new List<string>();

    public static bool isWebGL, isEditor;

    /// <summary>
    /// The order matters: downloadData starts the request before the UserLoaded poll begins, and
    /// the poll fires every 0.05 s until the parse finishes.
    /// </summary>
    void Start()
    {
        nonWebGL();
        downloadData();
        InvokeRepeating("UserLoaded", 0.05f, 0.05f);
        adventCalendarButton.SetActive(false);
        vtmButton.SetActive(false);
        pcChat.SetActive(false);
        mobileChat.SetActive(false);
        Invoke("showAd", UnityEngine.Random.Range(15f, 25f));
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // deactivateChat 0 shows mobileChat and hides reactivateChat, 1 does the reverse, and any
        // other stored value, for example 2, leaves both hidden.
        if (PlayerPrefs.GetInt("deactivateChat", 0) == 0)
        {
            mobileChat.SetActive(true);
        }
        else
        {
            mobileChat.SetActive(false);
        }

        if (PlayerPrefs.GetInt("deactivateChat", 0) == 1)
        {
            reactivateChat.SetActive(true);
        }
        else
        {
            reactivateChat.SetActive(false);
        }

        // Polls once a second with no cancel; the PlayerPrefs key set inside makes the check false
        // after the panel has been shown once.
        InvokeRepeating("adRefferals", 1, 1);
    }

    /// <summary>
    /// Shows the referral panel at most once per install, after loading, when rating lies strictly
    /// between 0.1 and 1: 0.5 qualifies, while 0.1 or 1.0 do not.
    /// </summary>
    void adRefferals()
    {
        if (LOADED_USER && rating>0.1f && rating<1 && !PlayerPrefs.HasKey("adReff"))
        {
            // The same link goes into both the label and the input field, built from the site
            // address and the player's RUNNING_ID.
            linkAdLabel.text = linkAdInput.value = _GLOBAL.webSite() + "/?reff=" + RUNNING_ID;
            adReff.SetActive(true);
            PlayerPrefs.SetInt("adReff", 1);
        }
    }
    public void closeAdReff()
    {
        adReff.SetActive(false);
    }

    void showAd()
    {
    }

    /// <summary>
    /// With runInBackground on, the player keeps updating while unfocused, so the Invoke-based
    /// polls in this class keep running.
    /// </summary>
    void nonWebGL()
    {
        Application.runInBackground = true;
    }

    /// <summary>
    /// Builds and sends the data request, then starts storeAllDetailsCheck. An empty specific asks
    /// for everything, and "user" comes from startStoreUserDetails.
    /// </summary>
    void downloadData(string specific = "")
    {
        selectedSpecific = specific;
        WWWForm form = new WWWForm();
        form.AddField("userID", RUNNING_ID);
        form.AddField("pass", RUNNING_PASS);

        // When the stored server name differs from _GLOBAL.server, the new name is saved first and
        // settings.doTheReset runs once.
        if (PlayerPrefs.GetString("lastServer", string.Empty) != _GLOBAL.server)
        {
            PlayerPrefs.SetString("lastServer", _GLOBAL.server);
            FindObjectOfType<settings>().doTheReset();
        }

        // When cached catalogs exist, the request is sent as "mandatory" whatever argument was
        // passed. selectedSpecific still holds the original argument, so parsing follows the
        // caller's choice.
        if (PlayerPrefs.HasKey("saved_cities"))
        {
            specific = "mandatory";
            prefs_city = PlayerPrefs.GetString("saved_cities");
            prefs_distance_city = PlayerPrefs.GetString("saved_distances");
            prefs_trailer_list = PlayerPrefs.GetString("saved_trailers");

            prefs_truck_list = PlayerPrefs.GetString("saved_trucks");
            // A cached string that does not end in "</all>", for example one ending in
            // "</truck_list>", gets the tag appended before LoadXml reads it later; the Substring
            // call needs at least six characters.
            if (prefs_truck_list.Substring(prefs_truck_list.Length - 6) != "</all>")
            {
                prefs_truck_list += "</all>";
            }

            prefs_engine_list = PlayerPrefs.GetString("saved_engines");
            if (prefs_engine_list.Substring(prefs_engine_list.Length - 6) != "</all>")
            {
                prefs_engine_list += "</all>";
            }

            prefs_cargo_list = PlayerPrefs.GetString("saved_cargos");
            if (prefs_cargo_list.Substring(prefs_cargo_list.Length - 6) != "</all>")
            {
                prefs_cargo_list += "</all>";
            }

            savedData = true;
        }

        // The get_only field is added only when it is non-empty, so a first run with no cache
        // sends just the ID and password.
        if (specific != string.Empty)
        {
            form.AddField("get_only", specific);
        }

        response = _GLOBAL.getOnline("getAllData.php", form);
        // Polls every 0.01 s on the main thread; the WWW object finishes on its own, and this loop
        // only watches isDone.
        InvokeRepeating("storeAllDetailsCheck", 0.01f, 0.01f);
    }

    /// <summary>
    /// Stops polling as soon as the request is done, so each error or ban popup appears once. On
    /// success it clears LOADED_USER and starts the parse thread along with the main-thread
    /// follow-ups.
    /// </summary>
    void storeAllDetailsCheck()
    {
        if (response.isDone)
        {
            CancelInvoke("storeAllDetailsCheck");

            if (response.error != null)
            {
                FindObjectOfType<header>().serverLostPopUp();
                return;
            }

            // A ban reply is plain text separated by '|', for example "BANNED|…", whose first
            // field is "BANNED"; the whole text goes to bannedMsg.
            if (response.text.Split('|')[0] == "BANNED")
            {
                FindObjectOfType<header>().generalPopUp(_GLOBAL.bannedMsg(response.text), false);
                return;
            }

            // The warning flag is cleared as soon as it is shown, so later downloads in the same
            // session do not repeat the popup.
            if (_GLOBAL.old_version_warning)
            {
                _GLOBAL.old_version_warning = false;
                FindObjectOfType<header>().generalPopUp(labels.old_version_warning, false);
            }

            parserResponse = response.text;
            // Must come before the thread starts; otherwise updateHeader could see true left over
            // from an earlier load and run on half-parsed data.
            LOADED_USER = false;
            Thread parseThread = new Thread(new ThreadStart(storeAllDetails));
            parseThread.Start();
            // updateHeader keeps polling until the worker sets LOADED_USER; updatePMIcon runs
            // once, 0.025 s later.
            InvokeRepeating("updateHeader", 0.02f, 0.02f);
            Invoke("updatePMIcon", 0.025f);
        }
    }

    /// <summary>
    /// Runs until the first completed load, then stops for good. Later reloads through
    /// startStoreUserDetails do not trigger the tutorial check again.
    /// </summary>
    void UserLoaded()
    {
        if (LOADED_USER)
        {
            CancelInvoke("UserLoaded");
            // The tutorial opens only for a player who already has a city, with city_id above 0,
            // and whose tutorial value is 0; it starts at panel 1.
            if (city_id > 0 && tutorial == 0)
            {
                _GLOBAL.tutorial = 1;
                FindObjectOfType<tutorial>().openMainPanel();
                FindObjectOfType<tutorial>().openPanel(_GLOBAL.tutorial);
            }
        }
    }

    void updatePMIcon()
    {
        FindObjectOfType<privateMessages>().checkMessagesIcon();
    }

    /// <summary>
    /// Runs once per completed load on the main thread, where Unity objects may be used, then
    /// cancels itself.
    /// </summary>
    void updateHeader()
    {
        if (LOADED_USER)
        {
            FindObjectOfType<header>().updateHeader();

            // An empty company name or a city_id of 0 counts as unfinished setup and opens the
            // first-settings panel.
            if (companyName == string.Empty || city_id == 0)
            {
                fsp.openPanel();
            }

            if (advent_calendar == "1" && !adventCalendarButton.activeSelf)
            {
                adventCalendarButton.SetActive(true);
            }

            if (vtm_android != string.Empty && !vtmButton.activeSelf)
            {
                vtmButton.SetActive(true);
            }

            FindObjectOfType<News>().checkNewNews();

            // Catalogs are written to PlayerPrefs only when they came from the server this run, so
            // the next launch finds saved_cities and requests "mandatory" data.
            if (!savedData)
            {
                PlayerPrefs.SetString("saved_cities", prefs_city);
                PlayerPrefs.SetString("saved_distances", prefs_distance_city);
                PlayerPrefs.SetString("saved_trailers", prefs_trailer_list);
                PlayerPrefs.SetString("saved_trucks", prefs_truck_list);
                PlayerPrefs.SetString("saved_engines", prefs_engine_list);
                PlayerPrefs.SetString("saved_cargos", prefs_cargo_list);
            }

            CancelInvoke("updateHeader");
        }
    }

    /// <summary>
    /// Runs on a worker thread. Any missing node or unparsable number throws here and leaves
    /// LOADED_USER false, so the polling loops never stop. Numbers are read with the server's
    /// decimal point, whatever the device culture.
    /// </summary>
    void storeAllDetails()
    {
        // float.Parse and int.Parse then read "12.5" as twelve and a half even on devices whose
        // culture uses a comma.
        Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        getXml.LoadXml(parserResponse);
        XmlNodeList nodes = getXml.GetElementsByTagName("user_details");

        // The static fields take the values of the last user_details node if several are present.
        foreach (XmlNode details in nodes)
        {
            _GLOBAL.serverTime = int.Parse(details.SelectSingleNode("serverTime").InnerText);
            username = details.SelectSingleNode("username").InnerText;
            companyName = details.SelectSingleNode("companyName").InnerText;
            email = details.SelectSingleNode("email").InnerText;
            money = int.Parse(details.SelectSingleNode("money").InnerText);
            VDPoints = int.Parse(details.SelectSingleNode("vdpoints").InnerText);
            premium_visible = int.Parse(details.SelectSingleNode("premium_visible").InnerText);
            drivers_premium = int.Parse(details.SelectSingleNode("drivers_premium").InnerText);
            speedlimit_premium = int.Parse(details.SelectSingleNode("speedlimit_premium").InnerText);
            radar_premium = int.Parse(details.SelectSingleNode("radar_premium").InnerText);
            table_premium = int.Parse(details.SelectSingleNode("table_premium").InnerText);
            rating = float.Parse(details.SelectSingleNode("rating").InnerText);
            partnership = details.SelectSingleNode("name_partnership").InnerText;
            id_partnership = int.Parse(details.SelectSingleNode("id_partnership").InnerText);
            last_truck_bought = int.Parse(details.SelectSingleNode("last_truck_bought").InnerText);
            last_driver_hired = int.Parse(details.SelectSingleNode("last_driver_hired").InnerText);
            snd_truck = int.Parse(details.SelectSingleNode("snd_truck").InnerText);
            total_trucks_number = int.Parse(details.SelectSingleNode("total_trucks_number").InnerText);
            trucks_number = int.Parse(details.SelectSingleNode("trucks_number").InnerText);
            drivers_number = int.Parse(details.SelectSingleNode("drivers_number").InnerText);
            contracts_number = int.Parse(details.SelectSingleNode("contracts_number").InnerText);
            city_id = int.Parse(details.SelectSingleNode("city_id").InnerText);
            active_contract = int.Parse(details.SelectSingleNode("active_contract").InnerText);
            km = int.Parse(details.SelectSingleNode("km").InnerText);
            rank = int.Parse(details.SelectSingleNode("rank").InnerText);
            last_first_settings = int.Parse(details.SelectSingleNode("last_first_settings").InnerText);
            profile_text = details.SelectSingleNode("profile_text").InnerText;

            string permissions = details.SelectSingleNode("part_perm").InnerText;
            C = permissions.Substring(0, 1) == "1";
            I = permissions.Substring(1, 1) == "1";
            M = permissions.Substring(2, 1) == "1";
            P = permissions.Substring(3, 1) == "1";

            r_food = int.Parse(details.SelectSingleNode("r_food").InnerText);
            r_offers = int.Parse(details.SelectSingleNode("r_offers").InnerText);
            r_fuel = int.Parse(details.SelectSingleNode("r_fuel").InnerText);
            r_service = int.Parse(details.SelectSingleNode("r_service").InnerText);
            bank_total = int.Parse(details.SelectSingleNode("bank_total").InnerText);
            bank_daily = int.Parse(details.SelectSingleNode("bank_daily").InnerText);
            tax_next_pay = int.Parse(details.SelectSingleNode("tax_next_pay").InnerText);
            tax_residual = int.Parse(details.SelectSingleNode("tax_residual").InnerText);
            tutorial = int.Parse(details.SelectSingleNode("tutorial").InnerText);
            december = details.SelectSingleNode("december").InnerText;
            advent_calendar = details.SelectSingleNode("advent_calendar").InnerText;
            nextTreasureFinished = int.Parse(details.SelectSingleNode("treasure_hunt_next").InnerText);
            currentTreasureStep = int.Parse(details.SelectSingleNode("treasure_hunt_step").InnerText);
            bank_deposit = int.Parse(details.SelectSingleNode("bank_deposit").InnerText);
            last_deposit = int.Parse(details.SelectSingleNode("last_deposit").InnerText);
            vtm_android = details.SelectSingleNode("vtm_android").InnerText;
            vtm_ios = details.SelectSingleNode("vtm_ios").InnerText;
        }

        // Everything past this point, including the catalogs, runs only for a full load; a "user"
        // reload refreshes just the fields above.
        if (selectedSpecific == string.Empty)
        {
            nodes = getXml.GetElementsByTagName("pms");
            foreach (XmlNode pm in nodes)
            {
                PMs.Add(new privateMsgList(
                    int.Parse(pm.SelectSingleNode("pm_id").InnerText),
                    int.Parse(pm.SelectSingleNode("pm_sender_id").InnerText),
                    pm.SelectSingleNode("pm_sender_name").InnerText,
                    int.Parse(pm.SelectSingleNode("pm_receiver_id").InnerText),
                    pm.SelectSingleNode("pm_receiver_name").InnerText,
                    pm.SelectSingleNode("pm_message").InnerText,
                    pm.SelectSingleNode("pm_time").InnerText,
                    pm.SelectSingleNode("pm_conversation").InnerText,
                    pm.SelectSingleNode("pm_read_msg").InnerText));

                // Keeps the first ID, in document order, of a message sent by someone other than
                // RUNNING_ID. Because the test is for null, later loads never overwrite it.
                if (lastPMLoaded == null && pm.SelectSingleNode("pm_sender_id").InnerText != RUNNING_ID.ToString())
                {
                    lastPMLoaded = pm.SelectSingleNode("pm_id").InnerText;
                }
            }

            nodes = getXml.GetElementsByTagName("blacklist");
            foreach (XmlNode blocked in nodes)
            {
                blockedUsers.Add(blocked.SelectSingleNode("userblocked").InnerText);
            }

            nodes = getXml.GetElementsByTagName("user_trucks");
            foreach (XmlNode truck in nodes)
            {
                trucks.Add(new userTrucks(
                    int.Parse(truck.SelectSingleNode("TruckID").InnerText),
                    int.Parse(truck.SelectSingleNode("truckListID").InnerText),
                    truck.SelectSingleNode("truckName").InnerText,
                    int.Parse(truck.SelectSingleNode("truckYear").InnerText),
                    int.Parse(truck.SelectSingleNode("truckTank").InnerText),
                    int.Parse(truck.SelectSingleNode("truckDefaultTank").InnerText),
                    float.Parse(truck.SelectSingleNode("truckFuel_left").InnerText),
                    int.Parse(truck.SelectSingleNode("truckDamage").InnerText),
                    int.Parse(truck.SelectSingleNode("truckSleep_level").InnerText),
                    int.Parse(truck.SelectSingleNode("truckRating").InnerText),
                    float.Parse(truck.SelectSingleNode("truckKm").InnerText),
                    truck.SelectSingleNode("truckEngine").InnerText,
                    int.Parse(truck.SelectSingleNode("truckSpeed").InnerText),
                    int.Parse(truck.SelectSingleNode("truckDefaultSpeed").InnerText),
                    float.Parse(truck.SelectSingleNode("truckConsum").InnerText),
                    int.Parse(truck.SelectSingleNode("truckCC").InnerText),
                    int.Parse(truck.SelectSingleNode("truckPower").InnerText),
                    int.Parse(truck.SelectSingleNode("truckDefaultPower").InnerText),
                    int.Parse(truck.SelectSingleNode("truckCo2").InnerText),
                    int.Parse(truck.SelectSingleNode("truckEuro").InnerText),
                    int.Parse(truck.SelectSingleNode("truckValue").InnerText),
                    int.Parse(truck.SelectSingleNode("truckAdaos").InnerText),
                    int.Parse(truck.SelectSingleNode("truckOverload").InnerText),
                    int.Parse(truck.SelectSingleNode("truckPrice").InnerText),
                    int.Parse(truck.SelectSingleNode("truckContract").InnerText),
                    float.Parse(truck.SelectSingleNode("truckD_tires").InnerText),
                    float.Parse(truck.SelectSingleNode("truckD_body").InnerText),
                    float.Parse(truck.SelectSingleNode("truckD_engine").InnerText),
                    float.Parse(truck.SelectSingleNode("truckD_brakes").InnerText),
                    truck.SelectSingleNode("truckShop").InnerText,
                    int.Parse(truck.SelectSingleNode("truckShop_value").InnerText),
                    int.Parse(truck.SelectSingleNode("truckFor_sale").InnerText),
                    int.Parse(truck.SelectSingleNode("truckLoan_money").InnerText),
                    int.Parse(truck.SelectSingleNode("truckLoan_premium").InnerText),
                    int.Parse(truck.SelectSingleNode("truckLoan_left").InnerText),
                    int.Parse(truck.SelectSingleNode("truckLast_loan_time").InnerText),
                    truck.SelectSingleNode("truckColor").InnerText,
                    int.Parse(truck.SelectSingleNode("truckMarketplace_price").InnerText),
                    int.Parse(truck.SelectSingleNode("truckNext_control").InnerText),
                    int.Parse(truck.SelectSingleNode("truckSnd_left").InnerText),
                    int.Parse(truck.SelectSingleNode("truckSnd_next").InnerText),
                    int.Parse(truck.SelectSingleNode("truckSnd_each").InnerText),
                    truck.SelectSingleNode("truckSpecial").InnerText));
            }

            nodes = getXml.GetElementsByTagName("user_drivers");
            foreach (XmlNode driver in nodes)
            {
                drivers.Add(new userDrivers(
                    int.Parse(driver.SelectSingleNode("DriverID").InnerText),
                    int.Parse(driver.SelectSingleNode("driverPhoto").InnerText),
                    int.Parse(driver.SelectSingleNode("driverKm").InnerText),
                    int.Parse(driver.SelectSingleNode("driverRating").InnerText),
                    int.Parse(driver.SelectSingleNode("driverHungry").InnerText),
                    int.Parse(driver.SelectSingleNode("driverFatigue").InnerText),
                    int.Parse(driver.SelectSingleNode("driverWeeklySalary").InnerText),
                    float.Parse(driver.SelectSingleNode("driverDistanceSalary").InnerText),
                    float.Parse(driver.SelectSingleNode("driverHungry_level").InnerText),
                    float.Parse(driver.SelectSingleNode("driverFatigue_level").InnerText),
                    int.Parse(driver.SelectSingleNode("driverContract").InnerText),
                    int.Parse(driver.SelectSingleNode("driverFragile_license").InnerText),
                    int.Parse(driver.SelectSingleNode("driverDanger_license").InnerText),
                    int.Parse(driver.SelectSingleNode("driverOverload_license").InnerText),
                    int.Parse(driver.SelectSingleNode("driverAuto_license").InnerText),
                    int.Parse(driver.SelectSingleNode("driverOdihna_update").InnerText),
                    int.Parse(driver.SelectSingleNode("driverCoffe_time").InnerText),
                    int.Parse(driver.SelectSingleNode("driverSnacks_time").InnerText),
                    int.Parse(driver.SelectSingleNode("driverLast_salary").InnerText)));
            }

            nodes = getXml.GetElementsByTagName("user_trailers");
            foreach (XmlNode userTrailer in nodes)
            {
                usrTrailers.Add(new userTrailers(
                    int.Parse(userTrailer.SelectSingleNode("ID").InnerText),
                    int.Parse(userTrailer.SelectSingleNode("trailerID").InnerText),
                    int.Parse(userTrailer.SelectSingleNode("contract").InnerText)));
            }

            nodes = getXml.GetElementsByTagName("user_contracts");
            foreach (XmlNode contract in nodes)
            {
                contracts.Add(new userContracts(
                    int.Parse(contract.SelectSingleNode("ContractID").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractDriver").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractSecondDriver").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractTruck").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractTrailer").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractRoute").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractDestination_id").InnerText),
                    float.Parse(contract.SelectSingleNode("ContractDistance_left").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractDistance").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractSpeed").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractLimit").InnerText),
                    contract.SelectSingleNode("ContractWeather").InnerText,
                    int.Parse(contract.SelectSingleNode("ContractTemperature").InnerText),
                    float.Parse(contract.SelectSingleNode("ContractFuel_consum").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractLast_update").InnerText),
                    float.Parse(contract.SelectSingleNode("ContractDamage_load").InnerText),
                    contract.SelectSingleNode("ContractLoad_type").InnerText,
                    float.Parse(contract.SelectSingleNode("ContractCantity").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractEarned_money").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractSpent_money").InnerText),
                    float.Parse(contract.SelectSingleNode("ContractRating_plus").InnerText),
                    float.Parse(contract.SelectSingleNode("ContractRating_minus").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractRoutes_number").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractCargo_number").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractOdometer").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractCreateTime").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractOther_on_route").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractCity").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractFragile").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractDanger").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractLoadCity").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractDemandMandatory").InnerText),
                    contract.SelectSingleNode("ContractRadars").InnerText,
                    int.Parse(contract.SelectSingleNode("ContractRadarPoints").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractRadarPointsTotal").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractRadarMoney").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractGiftKM").InnerText),
                    int.Parse(contract.SelectSingleNode("ContractReturnRoute").InnerText)));
            }

            nodes = getXml.GetElementsByTagName("news");
            foreach (XmlNode news in nodes)
            {
                newsCtrl.newsLst.Add(new newsList(
                    int.Parse(news.SelectSingleNode("news_id").InnerText),
                    news.SelectSingleNode("news_title").InnerText,
                    news.SelectSingleNode("news_anunt").InnerText,
                    news.SelectSingleNode("news_data").InnerText));
            }

            // cities
            if (savedData)
            {
                // The cached string has the shape "<all><city>…</city>…</all>", so the same tag
                // lookup works on it as on the server response.
                XmlDocument cityXml = new XmlDocument();
                cityXml.LoadXml(prefs_city);
                nodes = cityXml.GetElementsByTagName("city");
            }
            else
            {
                // Starting the cache string here and closing it after the loop gives one root
                // element that LoadXml can read on the next launch.
                nodes = getXml.GetElementsByTagName("city");
                prefs_city = "<all>";
            }
            foreach (XmlNode cityNode in nodes)
            {
                city.Add(new cities(
                    int.Parse(cityNode.SelectSingleNode("id").InnerText),
                    cityNode.SelectSingleNode("name").InnerText,
                    cityNode.SelectSingleNode("contry").InnerText,
                    cityNode.SelectSingleNode("contry_s").InnerText,
                    int.Parse(cityNode.SelectSingleNode("fuel_price").InnerText),
                    int.Parse(cityNode.SelectSingleNode("service_price").InnerText),
                    int.Parse(cityNode.SelectSingleNode("food_price").InnerText)));
                if (!savedData)
                {
                    // Each node's children are re-wrapped in their tag; a node with id 3 and a
                    // name adds "<city><id>3</id><name>…</name>…</city>".
                    prefs_city = prefs_city + "<city>" + cityNode.InnerXml + "</city>";
                }
            }
            if (!savedData)
            {
                prefs_city += "</all>";
            }

            // distances
            if (!isWebGL)
            {
                // Distances follow the same cache-or-server pattern, but the whole block is
                // skipped when isWebGL is set, which leaves dist empty and prefs_distance_city
                // unchanged.
                if (savedData)
                {
                    XmlDocument distanceXml = new XmlDocument();
                    distanceXml.LoadXml(prefs_distance_city);
                    nodes = distanceXml.GetElementsByTagName("dcity");
                }
                else
                {
                    nodes = getXml.GetElementsByTagName("dcity");
                    prefs_distance_city = "<all>";
                }
                foreach (XmlNode distanceNode in nodes)
                {
                    dist.Add(new distances(
                        int.Parse(distanceNode.SelectSingleNode("r").InnerText),
                        int.Parse(distanceNode.SelectSingleNode("c1").InnerText),
                        int.Parse(distanceNode.SelectSingleNode("c2").InnerText),
                        int.Parse(distanceNode.SelectSingleNode("dst").InnerText)));
                    if (!savedData)
                    {
                        prefs_distance_city = prefs_distance_city + "<dcity>" + distanceNode.InnerXml + "</dcity>";
                    }
                }
                if (!savedData)
                {
                    prefs_distance_city += "</all>";
                }
            }

            // trailers
            if (savedData)
            {
                XmlDocument trailerXml = new XmlDocument();
                trailerXml.LoadXml(prefs_trailer_list);
                nodes = trailerXml.GetElementsByTagName("trailer_list");
            }
            else
            {
                nodes = getXml.GetElementsByTagName("trailer_list");
                prefs_trailer_list = "<all>";
            }
            foreach (XmlNode trailerNode in nodes)
            {
                this.trailers.Add(new trailers(
                    int.Parse(trailerNode.SelectSingleNode("id").InnerText),
                    int.Parse(trailerNode.SelectSingleNode("type").InnerText),
                    int.Parse(trailerNode.SelectSingleNode("capacity").InnerText),
                    int.Parse(trailerNode.SelectSingleNode("price").InnerText),
                    int.Parse(trailerNode.SelectSingleNode("value").InnerText)));
                prefs_trailer_list = prefs_trailer_list + "<trailer_list>" + trailerNode.InnerXml + "</trailer_list>";
            }
            if (!savedData)
            {
                prefs_trailer_list += "</all>";
            }

            // trucks
            if (savedData)
            {
                XmlDocument truckXml = new XmlDocument();
                truckXml.LoadXml(prefs_truck_list);
                nodes = truckXml.GetElementsByTagName("truck_list");
            }
            else
            {
                nodes = getXml.GetElementsByTagName("truck_list");
                prefs_truck_list = "<all>";
            }
            foreach (XmlNode truckNode in nodes)
            {
                trucks_list.Add(new trucksList(
                    int.Parse(truckNode.SelectSingleNode("id").InnerText),
                    truckNode.SelectSingleNode("name").InnerText,
                    int.Parse(truckNode.SelectSingleNode("year").InnerText),
                    int.Parse(truckNode.SelectSingleNode("tank").InnerText),
                    int.Parse(truckNode.SelectSingleNode("damage").InnerText),
                    int.Parse(truckNode.SelectSingleNode("fatigue").InnerText),
                    int.Parse(truckNode.SelectSingleNode("price").InnerText),
                    int.Parse(truckNode.SelectSingleNode("value").InnerText),
                    int.Parse(truckNode.SelectSingleNode("rating").InnerText),
                    int.Parse(truckNode.SelectSingleNode("adaos").InnerText),
                    int.Parse(truckNode.SelectSingleNode("overload").InnerText)));
                if (!savedData)
                {
                    prefs_truck_list = prefs_truck_list + "<truck_list>" + truckNode.InnerXml + "</truck_list>";
                }
            }
            if (!savedData)
            {
                prefs_truck_list += "</all>";
            }

            // engines
            if (savedData)
            {
                XmlDocument engineXml = new XmlDocument();
                engineXml.LoadXml(prefs_engine_list);
                nodes = engineXml.GetElementsByTagName("engine_list");
            }
            else
            {
                nodes = getXml.GetElementsByTagName("engine_list");
                prefs_engine_list = "<all>";
            }
            foreach (XmlNode engineNode in nodes)
            {
                engines_list.Add(new truckEnginesList(
                    int.Parse(engineNode.SelectSingleNode("id").InnerText),
                    engineNode.SelectSingleNode("name").InnerText,
                    int.Parse(engineNode.SelectSingleNode("truck_id").InnerText),
                    int.Parse(engineNode.SelectSingleNode("speed").InnerText),
                    float.Parse(engineNode.SelectSingleNode("fuel_consum").InnerText),
                    int.Parse(engineNode.SelectSingleNode("cc").InnerText),
                    int.Parse(engineNode.SelectSingleNode("power").InnerText),
                    int.Parse(engineNode.SelectSingleNode("co2").InnerText),
                    int.Parse(engineNode.SelectSingleNode("euro").InnerText),
                    int.Parse(engineNode.SelectSingleNode("price").InnerText),
                    int.Parse(engineNode.SelectSingleNode("value").InnerText)));
                if (!savedData)
                {
                    prefs_engine_list = prefs_engine_list + "<engine_list>" + engineNode.InnerXml + "</engine_list>";
                }
            }
            if (!savedData)
            {
                prefs_engine_list += "</all>";
            }

            // cargos
            if (savedData)
            {
                XmlDocument cargoXml = new XmlDocument();
                cargoXml.LoadXml(prefs_cargo_list);
                nodes = cargoXml.GetElementsByTagName("cargo_list");
            }
            else
            {
                nodes = getXml.GetElementsByTagName("cargo_list");
                prefs_cargo_list = "<all>";
            }
            foreach (XmlNode cargoNode in nodes)
            {
                cargo_list.Add(new cargoList(
                    int.Parse(cargoNode.SelectSingleNode("id").InnerText),
                    cargoNode.SelectSingleNode("marfa").InnerText,
                    int.Parse(cargoNode.SelectSingleNode("trailer").InnerText),
                    int.Parse(cargoNode.SelectSingleNode("licenta_inflamabil").InnerText),
                    int.Parse(cargoNode.SelectSingleNode("licenta_fragil").InnerText),
                    int.Parse(cargoNode.SelectSingleNode("licenta_auto").InnerText),
                    int.Parse(cargoNode.SelectSingleNode("licenta_agabaritic").InnerText)));
                if (!savedData)
                {
                    prefs_cargo_list = prefs_cargo_list + "<cargo_list>" + cargoNode.InnerXml + "</cargo_list>";
                }
            }
            if (!savedData)
            {
                prefs_cargo_list += "</all>";
            }
        }

        // Sorts cargos by marfa on every load, including "user" reloads that add none. String
        // CompareTo uses the thread culture, which is set to invariant above.
        cargo_list.Sort((d1, d2) => d1.marfa.CompareTo(d2.marfa));
        // The last statement, so it is reached only if every parse above succeeded and each list
        // is fully built.
        LOADED_USER = true;
    }

    /// <summary>
    /// Reloads only the user_details fields, since selectedSpecific becomes "user", but goes
    /// through the same poll, parse and updateHeader path as the first load.
    /// </summary>
    public void startStoreUserDetails()
    {
        downloadData("user");
    }

    /// <summary>
    /// Removes the first contract whose ID matches; the others keep their order.
    /// </summary>
    public void deleteContract(int id)
    {
        contracts.Remove(contracts.Find(contract => contract.ID == id));
    }

    /// <summary>
    /// Starts getMapRequest every 0.01 s until mapController.checkAuto becomes true.
    /// </summary>
    public void forceGetMapRequest()
    {
        InvokeRepeating("getMapRequest", 0.01f, 0.01f);
    }

    /// <summary>
    /// Each tick asks the US controller when _GLOBAL.server is "us" and the EU controller for any
    /// other value. Once the shared static checkAuto is true, it stops polling and configures the
    /// small panels once.
    /// </summary>
    public void getMapRequest()
    {
        if (_GLOBAL.server == "us")
        {
            mapControllerObjUS.checkNewRoute();
        }
        else
        {
            mapControllerObjEU.checkNewRoute();
        }

        if (mapController.checkAuto)
        {
            CancelInvoke("getMapRequest");
            FindObjectOfType<smallPanel>().configurePanels();
        }
    }

    /// <summary>
    /// Defaults to 0 until set elsewhere. It is sent as userID, used in the referral link and
    /// compared as text with PM sender IDs.
    /// </summary>
    public static int RUNNING_ID = 0;
}
