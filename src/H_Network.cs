/*
 * Runs the game's Photon (PUN) multiplayer layer. It connects to a saved or best cloud region,
 * joins or creates rooms, keeps the lobby panels and a small chat strip in step with the
 * connection, and mirrors ship state between clients through RPCs. PUN callbacks and button
 * handlers change the menu state. FixedUpdate runs the chat hide timer, the auto-find countdown, a
 * half-second status refresh and the reconnect loop. While in a room it also runs two send timers:
 * a slow one for full ship descriptions (Shp) and a fast one for position, HP and boarding data
 * (ShpHPcrd, ABrd*). The receiving handlers find ships by UniqueID in Ship.ShipsArray and then
 * update, spawn or destroy the local copy. All senders share one static photonView that is
 * assigned in Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake stores the instance in the static singletone, and FormatedRoomName reads RoomName through
/// that static, so one instance per scene is assumed.
/// </summary>
public class H_Network : MonoBehaviour {

    /// <summary>
    /// The master client broadcasts these tornado angles on every slow send tick through the Torn1
    /// and Torn2 RPCs, and the other clients overwrite their own values when the RPC arrives.
    /// </summary>
    public Tornado torn1;
    public Tornado torn2;

    /// <summary>
    /// Holds the public-listing preference. Toggle_openToPublic flips it and, while in a room,
    /// pushes it to room.visible. A failed named join forces it to true before the room is created.
    /// Because it is static it outlives scene loads, and Start re-applies it to the indicator.
    /// </summary>
    public static bool MUL_OPEN_GAME;
    /// <summary>
    /// When true, OnConnectedToPhoton arms a 2-second countdown in TimeToConnect, and FixedUpdate
    /// starts a random join when that countdown runs out.
    /// </summary>
    public static bool MUL_AUTOFIND = false;
    /// <summary>
    /// Tells whether the last join request was random (true) or named (false). FixedUpdate uses it
    /// to hide OpenPublicBtn and to choose the label of the joined banner.
    /// </summary>
    static bool LastJoinToRandom = false;
    /// <summary>
    /// Set when a random join is requested while still in a room. FixedUpdate clears it and repeats
    /// the join once the client is back on the master server or in the lobby.
    /// </summary>
    bool JoinRandomAfterLeave = false;
    /// <summary>
    /// When set, the local ship is announced as allied to everyone, and the Shp handler does not
    /// add the hostile offset to player ships.
    /// </summary>
    public static bool MUL_ALL_ALLAY = false;

    public Text StatusText;
    public GameObject MAIN_button;
    public GameObject MAIN_button_region;
    public GameObject MAIN_List;
    public GameObject FIRST_PANEL;
    public GameObject AutoFindON;
    public GameObject ANYGAME;
    public Text JoinedTo;
    public GameObject ON_openpublic;
    public GameObject ON_allies;
    public GameObject OpenPublicBtn;
    public Text player1_name;
    public Text player2_name;
    public Text player3_name;
    public GameObject LOADING;
    public GameObject PRIVATE;
    public Button joinOrCreate;
    public InputField RoomName;
    /// <summary>
    /// Remaining seconds of the auto-find delay. It only counts down while MUL_AUTOFIND is true,
    /// and the join fires when it drops to zero or below.
    /// </summary>
    float TimeToConnect = 0f;
    public GameObject Offline;
    public GameObject NewChatBG;
    public Text NewChatText;
    public InputField NewChatInput;
    public GameObject OtherShipOnMap_Prefab;
    public static H_Network singletone;
    /// <summary>
    /// Must be assigned before a Collosus RPC arrives, because the handler calls PutCollosus on it
    /// without a null check.
    /// </summary>
    public static ColossusAttack SynchromizeIT_collosus;

    public string GameVersion;

    public int Room_Players_Max;

    /// <summary>
    /// Seconds between automatic reconnect attempts while disconnected during main gameplay.
    /// </summary>
    public float ReconectrFrequencySec;
    /// <summary>
    /// Period of the slow broadcast: meeting messages, tornado angles and the full Shp description
    /// of the local ship and the AI ships.
    /// </summary>
    public float SendDataFrequency1;
    float SendFrec1 = 0f;
    /// <summary>
    /// Period of the fast broadcast: boarding state plus the ShpHPcrd position/HP update for the
    /// local ship and every AI ship.
    /// </summary>
    public float SendDataFrequency2;
    float SendFrec2 = 0f;
    /// <summary>
    /// Static so that the static senders (SetOpenDoor, CallCollosus, SendRain, ShootRPC_call_*) can
    /// reach it. It is null until Start runs, so those calls must not happen earlier.
    /// </summary>
    static PhotonView photonView;
    float ReconnectTimer = 0f;
    /// <summary>
    /// Placeholder inside localized failure messages. It is replaced by the quoted room name from
    /// FormatedRoomName.
    /// </summary>
    const string RoomNameReplaceKey = "<room_name>";
    /// <summary>
    /// Accumulates fixed-step time for the half-second UI refresh in FixedUpdate.
    /// </summary>
    float timer;
    /// <summary>
    /// Seconds left before the chat strip hides. NewSay and NewChat set it to 5, Chat sets it to 7,
    /// and closing the input outside a room sets it to 3. FixedUpdate only counts it down while the
    /// input field is hidden.
    /// </summary>
    float ChatHideTimer;
    /// <summary>
    /// This is the version string passed to Photon on every connect. Photon only matches clients
    /// that report the same game version, so the '_mob' suffix keeps these clients apart from
    /// clients using other suffixes.
    /// </summary>
    public string GameVersionByPlatform { get { return GameVersion + "_mob"; } }
    public string FormatedRoomName
    {
        // Quotes the typed room name so it can be inserted into messages. For example, MyRoom
        // becomes 'MyRoom'.
        get { return '\'' + singletone.RoomName.text + '\''; }
    }

    /// <summary>
    /// PUN calls this after the room is entered. It announces the join, primes both send timers and
    /// enables the chat button only when another player is present.
    /// </summary>
    public void OnJoinedRoom()
    {
        NewSay(H_Localization.GetTextLang("network_player_join_game", string.Empty));
        // SendFrec1 now reaches its period after about 0.1 s. SendFrec2 already exceeds its
        // period, so the first fast update goes out on the first in-room FixedUpdate tick.
        SendFrec1 = SendDataFrequency1 - 0.1f;
        SendFrec2 = SendDataFrequency2 + 1f;

        // playerList includes the local player, so a length above 1 means at least one other
        // player is in the room.
        SetChatButtonActivityMobile(PhotonNetwork.playerList.Length > 1);
    }
    /// <summary>
    /// Hiding the chat button also closes the quick-chat list, so the list cannot stay open without
    /// its button.
    /// </summary>
    public void SetChatButtonActivityMobile(bool isActive)
    {
        NEW_UI_aditional.singletne.UI_chat_btn.SetActive(isActive);
        if (!isActive)
        {
            NEW_UI_aditional.singletne.UI_chat_list.SetActive(false);
        }
    }

    /// <summary>
    /// A named join that fails falls back to creating a room with the same name. Together with
    /// JoinOrCreate this gives join-or-create behaviour, and the resulting room is open and
    /// visible.
    /// </summary>
    public void OnPhotonJoinRoomFailed()
    {
        NewSay(H_Localization.GetTextLang("network_fail_join_game", string.Empty).Replace(RoomNameReplaceKey, FormatedRoomName));
        // maxPlayers is cast to byte, so Room_Players_Max has to stay within 0–255 to mean what it
        // says.
        RoomOptions ro = new RoomOptions() { IsOpen = true, IsVisible = true, maxPlayers = (byte)Room_Players_Max };
        MUL_OPEN_GAME = true;
        ON_openpublic.SetActive(MUL_OPEN_GAME);
        PhotonNetwork.CreateRoom(singletone.RoomName.text, ro, null);
    }

    /// <summary>
    /// A failed create is only reported in chat. No retry follows and the LOADING panel is left as
    /// it is.
    /// </summary>
    public void OnPhotonCreateRoomFailed()
    {
        NewSay(H_Localization.GetTextLang("network_fail_create_game", string.Empty).Replace(RoomNameReplaceKey, FormatedRoomName));
    }

    /// <summary>
    /// Both a leave and a join reset slots 2 and 3 to '-'. The Shp handler refills them from player
    /// names that arrive in the next slow broadcasts.
    /// </summary>
    public void OnPhotonPlayerDisconnected(PhotonPlayer netPlayer)
    {
        player2_name.text = "-";
        player3_name.text = "-";

        SetChatButtonActivityMobile(PhotonNetwork.playerList.Length > 1);
    }
    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        player2_name.text = "-";
        player3_name.text = "-";

        SetChatButtonActivityMobile(PhotonNetwork.playerList.Length > 1);
    }

    /// <summary>
    /// Puts the menu back into the offline first-panel layout. If ChangeRegion asked for a region
    /// switch, it then reconnects to that region.
    /// </summary>
    public void OnDisconnectedFromPhoton()
    {
        Debug.Log("Disconnected");

        MAIN_List.SetActive(false);
        FIRST_PANEL.SetActive(true);
        LOADING.SetActive(false);
        ANYGAME.SetActive(false);
        PRIVATE.SetActive(false);
        Offline.SetActive(true);

        // SelectAnotherRegion stays -1 unless ChangeRegion set it just before calling Disconnect.
        // Code 0 asks Photon for the best region by ping, and codes 1–5 name fixed regions. An
        // ordinary disconnect does nothing more here and leaves reconnection to FixedUpdate.
        if (SelectAnotherRegion != -1)
        {
            if (SelectAnotherRegion == 0) {   PhotonNetwork.ConnectToBestCloudServer(GameVersionByPlatform);   }
            else if (SelectAnotherRegion == 1) { PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, GameVersionByPlatform); }
            else if (SelectAnotherRegion == 2) { PhotonNetwork.ConnectToRegion(CloudRegionCode.us, GameVersionByPlatform); }
            else if (SelectAnotherRegion == 3) { PhotonNetwork.ConnectToRegion(CloudRegionCode.au, GameVersionByPlatform); }
            else if (SelectAnotherRegion == 4) { PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, GameVersionByPlatform); }
            else if (SelectAnotherRegion == 5) { PhotonNetwork.ConnectToRegion(CloudRegionCode.jp, GameVersionByPlatform); }
            // Resetting the request makes the switch happen only once. Later disconnects then take
            // the plain path.
            SelectAnotherRegion = -1;
        }
    }
    /// <summary>
    /// With auto-find on, the random join is delayed by 2 s; FixedUpdate calls BTN_JoinRandomGme
    /// when TimeToConnect runs out.
    /// </summary>
    public void OnConnectedToPhoton()
    {
        if (MUL_AUTOFIND)
        {
            TimeToConnect = 2;
        }
        Debug.Log("Connected");
    }

    /// <summary>
    /// No open room matched the random join, so a room with a null name is created and the server
    /// chooses its name. It is open and visible whatever MUL_OPEN_GAME holds.
    /// </summary>
    public void OnPhotonRandomJoinFailed()
    {
        NewSay(H_Localization.GetTextLang("network_fail_join_random_game", string.Empty));
        RoomOptions ro = new RoomOptions() { isOpen = true, isVisible = true, maxPlayers = (byte)Room_Players_Max };
        PhotonNetwork.CreateRoom(null, ro, null);
    }

    public void OnLeftRoom()
    {
        Debug.Log("Leave Room");
    }

    /// <summary>
    /// Publishes the singleton before any Start runs, so other components can reach it from their
    /// own Start. It also shows the offline layout, which the half-second refresh in FixedUpdate
    /// later corrects.
    /// </summary>
    void Awake()
    {
        singletone = this;
        MAIN_List.SetActive(false);
        FIRST_PANEL.SetActive(true);
        LOADING.SetActive(false);
        ANYGAME.SetActive(false);
        PRIVATE.SetActive(false);
        Offline.SetActive(true);
    }

    /// <summary>
    /// Always shows the line locally. Only while in a room does it also send the line to everyone
    /// else, with the sender's name attached.
    /// </summary>
    public void NewSay(string what)
    {
        ChatHideTimer = 5;

        if (PhotonNetwork.inRoom)
        {
            NewChat(what);
            // AntiBlackword runs after the local display, so only the copy sent to the other
            // players passes through it. The local player sees the text exactly as typed.
            what = H_Localization.AntiBlackword(what);
            // The player's name is bracketed inside a rich-text color tag and put in front of the
            // message, giving "[name] message" on the receivers.
            photonView.RPC("NewChat", PhotonTargets.Others, "<color=#00BFFFFF>[" + H_profile.SENDPlayerName + "]</color> " + what);
        }
        else
        {
            NewChat(what);
        }
    }

    /// <summary>
    /// Sends a preset phrase by index with PhotonTargets.All, so this client also receives it, and
    /// the local display comes from the Chat handler instead of a direct call. The index is a child
    /// position in UI_chat_list, so every client needs the same list order.
    /// </summary>
    public void Say(int what)
    {
        NEW_UI_aditional.singletne.UI_chat_list.SetActive(false);

        photonView.RPC("Chat", PhotonTargets.All, "<color=#00BFFFFF>[" + H_profile.SENDPlayerName + "]</color> ", what);
        ChatHideTimer = 5;
    }

    /// <summary>
    /// Forwards one ship's case HP, team HP and defeated flag to the other clients, and only while
    /// in a room. ShpHPfromClient applies the values on the receiving side.
    /// </summary>
    public void ShpFrmClnt(int unqid, int hp_c, int hp_t, bool def)
    {
        if (PhotonNetwork.inRoom) { photonView.RPC("ShpHPfromClient", PhotonTargets.Others, unqid, hp_c, hp_t, def); }
    }
    /// <summary>
    /// Broadcasts an artefact use by ship IDs. Artef_USE on the receivers treats an ID of 50777 as
    /// "no target" for the three target slots.
    /// </summary>
    public void ArtefCaller(int WhoUseID, int slotUse, float power, int OctTargID, int LotTargID, int flameTargID)
    {
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("Artef_USE", PhotonTargets.Others, WhoUseID, slotUse, power, OctTargID, LotTargID, flameTargID);
        }
    }
    /// <summary>
    /// Remaining automatic reconnect attempts. FixedUpdate spends one per try and refills it to 3
    /// whenever it is not retrying and the network is reachable.
    /// </summary>
    public static int Reconnect_Probes = 3;


    /// <summary>
    /// Resolves this object's PhotonView into the static field. It then syncs the region label and
    /// the three toggle indicators with the static settings, which persist across scene loads.
    /// </summary>
    void Start()
    {
        photonView = PhotonView.Get(this);
        // RegionSaved uses the same 0–5 codes as ChangeRegion. Any other value leaves the label as
        // designed in the scene.
        if (RegionSaved == 0) { RegionText.text = "Auto"; }
        if (RegionSaved == 1) { RegionText.text = "EU"; }
        if (RegionSaved == 2) { RegionText.text = "US"; }
        if (RegionSaved == 3) { RegionText.text = "AU"; }
        if (RegionSaved == 4) { RegionText.text = "Asia"; }
        if (RegionSaved == 5) { RegionText.text = "JP"; }
        ON_openpublic.SetActive(MUL_OPEN_GAME);
        ON_allies.SetActive(MUL_ALL_ALLAY);
        AutoFindON.SetActive(MUL_AUTOFIND);
    }

    /// <summary>
    /// Turning auto-find on starts a random join right away. Turning it off only stops later
    /// automatic attempts and does not leave the current room.
    /// </summary>
    public void Toggle_AutoFind()
    {
        MUL_AUTOFIND = !MUL_AUTOFIND;
        AutoFindON.SetActive(MUL_AUTOFIND);
        if (MUL_AUTOFIND)
        {
            BTN_JoinRandomGme();
        }
    }
    /// <summary>
    /// Shared entry point for random matchmaking. The button, auto-find and the rejoin-after-leave
    /// path all call it.
    /// </summary>
    public void BTN_JoinRandomGme()
    {
        MAIN_List.SetActive(true);

        // Leaving a room is asynchronous, so the new join is deferred. JoinRandomAfterLeave makes
        // FixedUpdate call this method again once the client is back on the master server or in
        // the lobby.
        if (PhotonNetwork.inRoom) { LeaveRoom(); JoinRandomAfterLeave = true; return; }

        // When not connected, nothing happens apart from opening the list, and the caller gets no
        // feedback.
        if (PhotonNetwork.connectionState == ConnectionState.Connected)
        {
            FIRST_PANEL.SetActive(false);
            LOADING.SetActive(true);

            // Only rooms whose maximum player count equals Room_Players_Max are matched. A failure
            // arrives in OnPhotonRandomJoinFailed, which creates a new room.
            PhotonNetwork.JoinRandomRoom(null, (byte)Room_Players_Max);
            LastJoinToRandom = true;
        }
    }

    /// <summary>
    /// While in a room, this changes the room's lobby visibility immediately. Outside a room, only
    /// the flag and its indicator change.
    /// </summary>
    public void Toggle_openToPublic()
    {
        MUL_OPEN_GAME = !MUL_OPEN_GAME;
        ON_openpublic.SetActive(MUL_OPEN_GAME);
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.room.visible = MUL_OPEN_GAME;
        }
    }
    /// <summary>
    /// Only the flag changes here. Its effect shows in the next Shp broadcast and in how incoming
    /// Shp messages classify factions.
    /// </summary>
    public void Toggle_allay()
    {
        MUL_ALL_ALLAY = !MUL_ALL_ALLAY;
        ON_allies.SetActive(MUL_ALL_ALLAY);
    }

    /// <summary>
    /// The announcement is made while still in the room, so it reaches the others, and the room is
    /// left only after that.
    /// </summary>
    public void LeaveRoom()
    {
        NewSay(H_Localization.GetTextLang("network_player_left_game", string.Empty));
        Debug.Log("Invoke Disconnect!");

        // The room is left only from the fully joined state. In any other state nothing is left,
        // and because NewSay only sends while inRoom, the announcement is then only shown locally.
        if (PhotonNetwork.connectionState == ConnectionState.Connected && PhotonNetwork.connectionStateDetailed == ClientState.Joined)
        {
            SetChatButtonActivityMobile(false);
            PhotonNetwork.LeaveRoom();
        }
    }

    /// <summary>
    /// Joins a room by name. If the join fails, OnPhotonJoinRoomFailed creates a room with that
    /// name.
    /// </summary>
    public void JoinOrCreate()
    {
        // Requires more than 3 characters, text other than the placeholder, not already being
        // joined, and a live connection. For example, "abc" is rejected and "abcd" is accepted.
        if (RoomName.text.Length > 3 && RoomName.text != "Enter game name" && PhotonNetwork.connectionStateDetailed != ClientState.Joined && PhotonNetwork.connectionState == ConnectionState.Connected)
        {
            PhotonNetwork.JoinRoom(RoomName.text);
            LastJoinToRandom = false;
            PRIVATE.SetActive(false);
            LOADING.SetActive(true);
        }
    }
    public void OnChangeRoomName()
    {
        // Uses the same length rule as JoinOrCreate but not the placeholder check. So "Enter game
        // name" (15 characters) still enables the button, while JoinOrCreate ignores the click.
        joinOrCreate.interactable = (RoomName.text.Length > 3);
    }


    /// <summary>
    /// While the offline panel is showing, the list can only be closed, never opened. Online, the
    /// list toggles.
    /// </summary>
    public void Toggle_LIST_ref()
    {
        if (Offline.activeSelf) { if (MAIN_List.activeSelf) { MAIN_List.SetActive(false); } }
        else
        {
            MAIN_List.SetActive(!MAIN_List.activeSelf);
        }
    }

    /// <summary>
    /// Fills an empty name field with the placeholder that JoinOrCreate refuses, then focuses the
    /// field for typing.
    /// </summary>
    public void ShowJoinMenu()
    {
        PRIVATE.SetActive(true);
        if (RoomName.text == string.Empty)
        {
            RoomName.text = "Enter game name";
        }
        RoomName.Select();
    }


    /// <summary>
    /// Captured on the Return key-down, so the matching key-up is ignored by chat whenever a
    /// message or result window was open at the moment of the press.
    /// </summary>
    bool WindowQuestWhenStartEnter = false;
    /// <summary>
    /// While in a room, each Return release toggles the chat input: the first one opens it and the
    /// next one sends its text and closes it. Outside a room, FixedUpdate handles the key instead.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            WindowQuestWhenStartEnter = H_Message.singletone.MsgWin.activeSelf || M_Event_ResultWin.singletone.MySelf.activeSelf;
        }
        if (PhotonNetwork.inRoom)
        {
            if (Input.GetKeyUp(KeyCode.Return) && !WindowQuestWhenStartEnter)
            {
                // Zoom is switched off before the chat input is opened or closed.
                if (NewControlling.zoom)
                {
                    NewControlling.SetZoom(false);
                }
                if (NewChatInput.gameObject.activeSelf)
                {
                    // Empty text and the unchanged placeholder are not sent. The field closes in
                    // either case.
                    if (NewChatInput.text.Length > 0 && NewChatInput.text != "enter message")
                    {
                        NewSay(NewChatInput.text);
                    }
                    NewChatInput.gameObject.SetActive(false);
                }
                else
                {
                    if (!NewChatText.gameObject.activeSelf || !NewChatInput.gameObject.activeSelf)
                    {
                        // Reopening shows the strip, restarts the 5 s hide timer and fills in the
                        // placeholder that the send check above skips.
                        NewChatBG.SetActive(true);
                        NewChatText.gameObject.SetActive(true);
                        NewChatInput.gameObject.SetActive(true);
                        ChatHideTimer = 5;
                        NewChatInput.text = "enter message";
                        // ActivateInputField together with Select gives the field keyboard focus,
                        // so the player can type at once.
                        NewChatInput.ActivateInputField();
                        NewChatInput.Select();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Static region code kept across scenes: 0 is the best region, then 1 EU, 2 US, 3 AU, 4 Asia
    /// and 5 JP. Start's label and the reconnect loop read it.
    /// </summary>
    public static int RegionSaved = 0;
    public GameObject RegionList;
    public Text RegionText;
    /// <summary>
    /// One-shot region request read by OnDisconnectedFromPhoton. -1 means no request is pending.
    /// </summary>
    int SelectAnotherRegion = -1;
    public void ToggleRegionList()
    {
        RegionList.SetActive(!RegionList.activeSelf);
    }
    /// <summary>
    /// Switches region by disconnecting. The ID is stored both as the persistent choice and as the
    /// pending request, and OnDisconnectedFromPhoton then connects to the new region. For example,
    /// ChangeRegion(2) shows US, sets RegionSaved to 2 and, after the disconnect, calls
    /// ConnectToRegion with us.
    /// </summary>
    public void ChangeRegion(int ID)
    {
        RegionList.SetActive(false);
        if (ID == 0) { RegionText.text = "Auto"; }
        if (ID == 1) { RegionText.text = "EU"; }
        if (ID == 2) { RegionText.text = "US"; }
        if (ID == 3) { RegionText.text = "AU"; }
        if (ID == 4) { RegionText.text = "Asia"; }
        if (ID == 5) { RegionText.text = "JP"; }
        RegionSaved = SelectAnotherRegion = ID;
        PhotonNetwork.Disconnect();

        // Any room is lost by the disconnect, so the chat button is hidden right away.
        SetChatButtonActivityMobile(false);
    }

    /// <summary>
    /// Runs the timed work on the fixed step: chat auto-hide, the auto-find delay, the deferred
    /// random join, the half-second status refresh, tutorial disconnect or limited reconnect, and,
    /// while in a room, the two broadcast timers.
    /// </summary>
    void FixedUpdate()
    {
        // The hide countdown pauses while the input field is open, so the strip stays up during
        // typing.
        if (ChatHideTimer > 0 && !NewChatInput.gameObject.activeSelf)
        {
            ChatHideTimer -= Time.fixedDeltaTime;
            if (ChatHideTimer <= 0)
            {
                NewChatBG.SetActive(false);
                NewChatText.gameObject.SetActive(false);
                NewChatInput.gameObject.SetActive(false);
            }
        }

        if (MUL_AUTOFIND)
        {
            // The countdown only runs while auto-find is on. If auto-find is turned off, the
            // remaining time freezes until auto-find is turned on again.
            if (TimeToConnect > 0)
            {
                TimeToConnect -= Time.fixedDeltaTime;
                if (TimeToConnect <= 0)
                {
                    BTN_JoinRandomGme();
                }
            }

        }

        // ConnectedToMaster or JoinedLobby means the earlier LeaveRoom has finished and
        // matchmaking can be called again. The flag is cleared first, so the deferred join runs
        // only once.
        if (JoinRandomAfterLeave && (PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToMaster || PhotonNetwork.connectionStateDetailed == ClientState.JoinedLobby))
        {
            JoinRandomAfterLeave = false;
            BTN_JoinRandomGme();
        }

        // The strict > means the refresh runs on the first tick past 0.5 s. The timer then
        // restarts from 0, so any leftover time is dropped.
        timer += Time.fixedDeltaTime;
        if (timer > 0.5f)
        {
            timer = 0;

            StatusText.text = PhotonNetwork.connectionState.ToString();
            // The offline panel mirrors the connection state on every refresh, independently of
            // the connect and disconnect callbacks.
            Offline.SetActive(PhotonNetwork.connectionState != ConnectionState.Connected);

            if (PhotonNetwork.connectionState != ConnectionState.Connected && MAIN_List.activeSelf)
            {
                MAIN_List.SetActive(false);
            }

            // The button shows only for the master client of a room joined by name. After a random
            // join it stays hidden, even for the master.
            OpenPublicBtn.SetActive(!LastJoinToRandom && PhotonNetwork.isMasterClient);

            // Join requests show LOADING. The first refresh after entering a room swaps it for the
            // in-game panel and fills the banner, so the panel change lags the actual join by up
            // to 0.5 s.
            if (LOADING.activeSelf && PhotonNetwork.inRoom)
            {
                LOADING.SetActive(false);
                MAIN_List.SetActive(false);
                ANYGAME.SetActive(true);
                player1_name.text = H_profile.singletone.PlayName.text;
                if (LastJoinToRandom)
                {
                    // A random join shows a fixed localized label instead of the server-chosen
                    // room name. A named join shows room.name.
                    JoinedTo.text = H_Localization.GetTextLang("JoinedTo:", string.Empty) + " " + H_Localization.GetTextLang("Radnom", string.Empty);
                }
                else
                {
                    JoinedTo.text = H_Localization.GetTextLang("JoinedTo:", string.Empty) + " " + PhotonNetwork.room.name;
                }
            }
        }

        // During the tutorial, any connection is dropped on every tick, and only one reconnect
        // probe is left for the retry path.
        if (TUT.TUT_enabled)
        {
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect();
                Reconnect_Probes = 1;
            }
        }
        else
        {
            // A retry needs main gameplay, a fully disconnected state and probes left. Each try
            // waits ReconectrFrequencySec, and the code uses the same 0–5 region mapping as
            // ChangeRegion.
            if (H_Core.Main_Gameplay && PhotonNetwork.connectionState == ConnectionState.Disconnected && Reconnect_Probes > 0)
            {
                ReconnectTimer += Time.fixedDeltaTime;
                if (ReconnectTimer > ReconectrFrequencySec)
                {
                    ReconnectTimer = 0;

                    if (RegionSaved == 0) { PhotonNetwork.ConnectToBestCloudServer(GameVersionByPlatform); }
                    else if (RegionSaved == 1) { PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, GameVersionByPlatform); }
                    else if (RegionSaved == 2) { PhotonNetwork.ConnectToRegion(CloudRegionCode.us, GameVersionByPlatform); }
                    else if (RegionSaved == 3) { PhotonNetwork.ConnectToRegion(CloudRegionCode.au, GameVersionByPlatform); }
                    else if (RegionSaved == 4) { PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, GameVersionByPlatform); }
                    else if (RegionSaved == 5) { PhotonNetwork.ConnectToRegion(CloudRegionCode.jp, GameVersionByPlatform); }

                    // When probes reach 0 the condition above fails. The else branch then refills
                    // them to 3 if the device reports a network, so retries stop only while
                    // internetReachability reports NotReachable.
                    Reconnect_Probes--;
                }
            }
            else
            {
                // This also runs while connected, while connecting and outside gameplay, so the
                // count returns to 3 as soon as any retry sequence ends with the network
                // reachable.
                if (Application.internetReachability != NetworkReachability.NotReachable)
                    Reconnect_Probes = 3;
            }
        }

        if (PhotonNetwork.inRoom)
        {
            SendFrec1 += Time.fixedDeltaTime;
            if (SendFrec1 > SendDataFrequency1)
            {
                SendFrec1 = 0;

                // Each slow tick sends one of two meeting messages. DevMet goes out when
                // H_Core.I_AM_WELROVAN is set, otherwise DevMeterMeet goes out with this player's
                // name. Both handlers update achievement 14 on the receivers.
                if (H_Core.I_AM_WELROVAN) { photonView.RPC("DevMet", PhotonTargets.Others); }
                else { photonView.RPC("DevMeterMeet", PhotonTargets.Others, H_profile.SENDPlayerName); }

                // Only the master client sends tornado angles, so every other client follows a
                // single source.
                if (PhotonNetwork.isMasterClient)
                {
                    photonView.RPC("Torn1", PhotonTargets.Others, torn1.globalRootation);
                    photonView.RPC("Torn2", PhotonTargets.Others, torn2.globalRootation);
                }

                // Positions are sent in global coordinates by adding NewGlobalMap.OFFSET.
                // Receivers subtract their own OFFSET to get back to their local space.
                Vector3 crd = T_Core.MyShip.transform.position + NewGlobalMap.OFFSET;
                float rot = T_Core.MyShip.Ship_RotationCurr360;
                // On the world map, the map point scaled by SCALE_COORD is sent instead, and the
                // rotation comes from the marker's z angle. For example, z = 30 gives -30 + 90 =
                // 60.
                if (NewGlobalMap.MapShowed)
                {
                    crd = NewGlobalMap.singletone.ShipPointVirtual * NewGlobalMap.SCALE_COORD;
                    rot = -NewGlobalMap.singletone.ShipPoint.localRotation.eulerAngles.z + 90;
                }

                // The arguments must match the Shp handler's 27 parameters in order and type,
                // because PUN looks up the receiving method by name and argument types. The local
                // ship sends ConfigPanel.__SHIP_FROM_LIST as LinkParam, and its last argument is
                // true if all-ally mode is on or the ship is on the WhoIsWho.Health layer.
                photonView.RPC("Shp", PhotonTargets.Others, ConfigPanel.__SHIP_FROM_LIST,
                                                        T_Core.MyShip.UniqueID,
                                                        crd,
                                                        rot,
                                                        NewGlobalMap.MapShowed,
                                                        NewGlobalMap.CurrentMapNumber,
                                                        T_Core.MyShip.PoisonTimer,
                                                        T_Core.MyShip.FireOnShip,
                                                        T_Core.MyShip.BlindTimer,
                                                        T_Core.MyShip.ESC_SURREND,
                                                        T_Core.MyShip.FlagIndex,
                                                        T_Core.MyShip.FracIndex,
                                                        T_Core.MyShip.HerbIndex,
                                                        T_Core.MyShip.CaseColor,
                                                        T_Core.MyShip.Max_HP_case.Get(),   T_Core.MyShip.Max_HP_parus.Get(),   T_Core.MyShip.Max_HP_team.Get(),
                                                        T_Core.MyShip.DefenceCase,         T_Core.MyShip.DefenceParus,         T_Core.MyShip.DefenceTeam, 
                                                        T_Core.MyShip.DecoInx_Aura, 
                                                        T_Core.MyShip.DecoInx_Bort, 
                                                        T_Core.MyShip.DecoInx_Nose, 
                                                        T_Core.MyShip.DecoInx_Path, 
                                                        T_Core.MyShip.DecoInx_Watr,
                                                        H_profile.SENDPlayerName,
                                                        MUL_ALL_ALLAY || T_Core.MyShip.gameObject.layer == (int)WhoIsWho.Health);
                // AI ships are described too, and each one is sent under its own UniqueID.
                // Defeated ships are skipped except towers, and towers are only sent while they
                // have at most one shoot-point child.
                for (int i = 0; i < Ship.ShipsArray.Length; i++)
                {
                    Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
                    if (sh.is_AI)
                    {
                        if (!sh.DEFEATED || sh.IsTower)
                        {
                            if (!sh.IsTower || (sh.IsTower && sh.MyShootPoints.childCount <= 1))
                            {
                                // Sends ParamsLink.MyArrayNumber as LinkParam, plus an empty name
                                // and false for the ally flag. The receiver therefore treats these
                                // as non-player ships and keeps them AI.
                                photonView.RPC("Shp", PhotonTargets.Others, 

                                                                        sh.ParamsLink.MyArrayNumber,
                                                                        sh.UniqueID,
                                                                        sh.transform.position + NewGlobalMap.OFFSET,
                                                                        sh.Ship_RotationCurr360,
                                                                        NewGlobalMap.MapShowed,
                                                                        NewGlobalMap.CurrentMapNumber,
                                                                        sh.PoisonTimer,
                                                                        sh.FireOnShip,
                                                                        sh.BlindTimer,
                                                                        sh.ESC_SURREND,
                                                                        sh.FlagIndex,
                                                                        sh.FracIndex,
                                                                        sh.HerbIndex,
                                                                        sh.CaseColor,
                                                                        sh.Max_HP_case.Get(),   sh.Max_HP_parus.Get(),  sh.Max_HP_team.Get(),
                                                                        sh.DefenceCase,         sh.DefenceParus,        sh.DefenceTeam,
                                                                        sh.DecoInx_Aura,
                                                                        sh.DecoInx_Bort,
                                                                        sh.DecoInx_Nose,
                                                                        sh.DecoInx_Path,
                                                                        sh.DecoInx_Watr,
                                                                        string.Empty,
                                                                        false);
                            }
                        }
                    }
                }
            }

            // The fast tick covers boarding data and the ShpHPcrd update, for the local ship first
            // and then for every AI ship.
            SendFrec2 += Time.fixedDeltaTime;
            if (SendFrec2 > SendDataFrequency2)
            {
                SendFrec2 = 0;

                // Boarding data is sent only while boarding a ship whose MultiplayerName is longer
                // than one character, meaning a ship whose Shp messages carried a player name.
                if (T_Core.MyShip.UnderAbordage != null && T_Core.MyShip.UnderAbordage.MultiplayerName.Length > 1)
                {
                    // Addressed by the opponent's UniqueID. Each receiver checks it against its
                    // own ship, so only the opponent applies these stats to its copy of this ship.
                    photonView.RPC("ABrdValues", PhotonTargets.Others, T_Core.MyShip.UnderAbordage.UniqueID, 
                                                                             T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get(),
                                                                             T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get(),
                                                                             T_Core.MyShip.BoardingMAIN.DefAll4Rank,
                                                                             ConfigPanel.__AbordReload,
                                                                             ConfigPanel.__AbordDamage_min,
                                                                             ConfigPanel.__AbordDamage_max);
                    // Sends HP, active state and rank for every crew slot of this ship's boarding
                    // area. The opponent writes them into its UnderAbordage copy.
                    for (int i = 0; i < T_Core.MyShip.BoardingMAIN._Crew.Length; i++)
                    {
                        photonView.RPC("ABrd", PhotonTargets.Others, T_Core.MyShip.UnderAbordage.UniqueID, i,
                                                                                                                T_Core.MyShip.BoardingMAIN._CrewAsCrew[i].HPmul20, 
                                                                                                                T_Core.MyShip.BoardingMAIN._Crew[i].activeSelf, 
                                                                                                                T_Core.MyShip.BoardingMAIN._CrewAsCrew[i].Rank);
                    }
                    // Upper-half slots (from HalfCrew on) are taken from this ship's crew and land
                    // in the receiver's copy of this ship. The loop bounds come from the
                    // opponent's boarding area.
                    for (int i = T_Core.MyShip.UnderAbordage.BoardingMAIN.HalfCrew; i < T_Core.MyShip.UnderAbordage.BoardingMAIN._Crew.Length; i++)
                    {
                        photonView.RPC("ABrd_prior", PhotonTargets.Others, T_Core.MyShip.UnderAbordage.UniqueID, i,
                                                                                                                T_Core.MyShip.BoardingMAIN._CrewAsCrew[i].ImPriored);
                    }
                    // Lower-half slots are read from the opponent's crew and land in the
                    // receiver's own crew, so each side mirrors the other's priority marks.
                    for (int i = 0; i < T_Core.MyShip.UnderAbordage.BoardingMAIN.HalfCrew; i++)
                    {
                        photonView.RPC("ABrdEnem_prior", PhotonTargets.Others, T_Core.MyShip.UnderAbordage.UniqueID, i,
                                                                                                               T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].ImPriored);
                    }
                    
                }

                // Same position rule as the slow tick, but the map rotation adds 270. For example,
                // a marker at z = 30 gives -30 + 270 = 240.
                Vector3 crd = T_Core.MyShip.transform.position + NewGlobalMap.OFFSET;
                float rot = T_Core.MyShip.Ship_RotationCurr360;

                if (NewGlobalMap.MapShowed)
                {
                    crd = NewGlobalMap.singletone.ShipPointVirtual * NewGlobalMap.SCALE_COORD;
                    rot = -NewGlobalMap.singletone.ShipPoint.localRotation.eulerAngles.z + 270;
                }

                // 0 is sent as the boarding partner unless boarding is active and neither side is
                // defeated. The bool argument below repeats the same condition.
                int myUnderAbordageID = 0;
                if (T_Core.MyShip.UnderAbordage != null && !T_Core.MyShip.DEFEATED && T_Core.MyShip.UnderAbordage.DEFEATED == false) { myUnderAbordageID = T_Core.MyShip.UnderAbordage.UniqueID; }
                // The arguments must match ShpHPcrd's 16 parameters in order and type. The four
                // artefact slots are read from indices 0–3 of ArtefactOnBoard.
                photonView.RPC("ShpHPcrd", PhotonTargets.Others, T_Core.MyShip.UniqueID,
                                                                 T_Core.MyShip.UnderAbordage != null && !T_Core.MyShip.DEFEATED && T_Core.MyShip.UnderAbordage.DEFEATED == false,
                                                                 myUnderAbordageID,
                                                                 crd,
                                                                 rot, 
                                                                 NewGlobalMap.MapShowed,
                                                                 NewGlobalMap.CurrentMapNumber,
                                                                 T_Core.MyShip.case_HP.Get(), 
                                                                 T_Core.MyShip.parus_HP.Get(), 
                                                                 T_Core.MyShip.team_HP.Get(),
                                                                 T_Core.MyShip.Ship_TargetSpeed, 
                                                                 T_Core.MyShip.ArtefactOnBoard[0], T_Core.MyShip.ArtefactOnBoard[1], T_Core.MyShip.ArtefactOnBoard[2], T_Core.MyShip.ArtefactOnBoard[3], 
                                                                 T_Core.MyShip.is_Me);
                // Unlike the slow Shp loop, this loop sends every AI ship, including defeated ones
                // and towers.
                for (int i = 0; i < Ship.ShipsArray.Length; i++)
                {
                    Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
                    if (sh.is_AI)
                    {
                        myUnderAbordageID = 0;
                        if (sh.UnderAbordage != null && !sh.DEFEATED && sh.UnderAbordage.DEFEATED == false) { myUnderAbordageID = sh.UnderAbordage.UniqueID; }
                        photonView.RPC("ShpHPcrd", PhotonTargets.Others, sh.UniqueID,
                                                                         sh.UnderAbordage != null && !sh.DEFEATED && sh.UnderAbordage.DEFEATED == false,
                                                                         myUnderAbordageID,
                                                                         sh.transform.position + NewGlobalMap.OFFSET,
                                                                         sh.Ship_RotationCurr360,
                                                                         NewGlobalMap.MapShowed,
                                                                         NewGlobalMap.CurrentMapNumber,
                                                                         sh.case_HP.Get(), 
                                                                         sh.parus_HP.Get(), 
                                                                         sh.team_HP.Get(), 
                                                                         sh.Ship_TargetSpeed,
                                                                         sh.ArtefactOnBoard[0], sh.ArtefactOnBoard[1], sh.ArtefactOnBoard[2], sh.ArtefactOnBoard[3],
                                                                         sh.is_Me);
                    }
                }  
            }
        }
        else
        {
            // Outside a room, Return only closes an open chat input, and the strip then hides 3 s
            // later.
            if (Input.GetKeyUp(KeyCode.Return) && !WindowQuestWhenStartEnter && NewChatInput.gameObject.activeSelf)
            {
                NewChatInput.gameObject.SetActive(false);
                ChatHideTimer = 3;
            }
        }
    }

    /// <summary>
    /// Static sender that relies on Start having set photonView. Receivers find the gate by its
    /// position rounded to whole x and z values.
    /// </summary>
    public static void SetOpenDoor(int crdx,int crdz)
    {
        photonView.RPC("OpenDoor", PhotonTargets.Others, crdx, crdz);
    }

    /// <summary>
    /// Static sender. Receivers act only when close to the given global position.
    /// </summary>
    public static void CallCollosus(Vector3 coord, int cntAttak)
    {
        photonView.RPC("Collosus", PhotonTargets.Others, coord, cntAttak);
    }

    /// <summary>
    /// Not sent while the world map is shown. The current Events.RAIN value goes to the Rain
    /// handler on the other clients.
    /// </summary>
    public static void SendRain()
    {
        if (!NewGlobalMap.MapShowed)
            photonView.RPC("Rain", PhotonTargets.Others, Events.RAIN);
    }


    /// <summary>
    /// Applied as received. The master client sends these values on each slow tick.
    /// </summary>
    [PunRPC]
    void Torn1(float rot) { torn1.globalRootation = rot; }
    [PunRPC]
    void Torn2(float rot) { torn2.globalRootation = rot; }


    /// <summary>
    /// Opens every Gates object whose rounded x and z match. For example, a gate at (12.4, 0, -7.6)
    /// matches crdx = 12 and crdz = -8. Several gates at the same rounded spot all open, and no
    /// match changes nothing.
    /// </summary>
    [PunRPC]
    void OpenDoor(int crdx, int crdz)
    {
        Gates[] gts = (Gates[])FindObjectsOfType(typeof(Gates));
        foreach (Gates gt in gts)
        {
            if (Mathf.RoundToInt(gt.transform.position.x) == crdx)
            {
                if (Mathf.RoundToInt(gt.transform.position.z) == crdz)
                {
                    gt.Opened = true;
                }
            }
        }
    }
    /// <summary>
    /// Trims the strip by removing everything up to and including the first newline, then appends
    /// the new line, so after the first message it holds two lines. For example, "a\nb" becomes
    /// "b", then "b\n[name] phrase"; text with no newline keeps all of its content.
    /// </summary>
    [PunRPC]
    void Chat(string sayString, int say)
    {
        ChatHideTimer = 7;
        string txt = NewChatText.text;
        for (int i = 0; i < txt.Length; i++)
        {
            if (txt[i] == '\n')
            {
                txt = txt.Remove(0, i + 1);
                NewChatText.text = txt;
                break;
            }
        }
        // The phrase is read from this client's own UI_chat_list child at index say. Any child
        // index outside that list cannot be resolved.
        txt = NEW_UI_aditional.singletne.UI_chat_list.transform.GetChild(say).GetChild(0).GetComponent<Text>().text;
        NewChatText.text += "\n" + sayString + txt;
        NewChatText.gameObject.SetActive(true);
        NewChatBG.SetActive(true);
    }
    /// <summary>
    /// Same two-line trimming as Chat, but for free text. NewSay calls it locally, and the RPC
    /// calls it remotely.
    /// </summary>
    [PunRPC]
    void NewChat(string say)
    {
        ChatHideTimer = 5;
        string txt = NewChatText.text;
        for (int i = 0; i < txt.Length; i++)
        {
            if (txt[i] == '\n')
            {
                txt = txt.Remove(0, i + 1);
                NewChatText.text = txt;
                break;
            }
        }
        NewChatText.text += "\n" + say;
        NewChatText.gameObject.SetActive(true);
        NewChatBG.SetActive(true);
    }

    /// <summary>
    /// Reacts only when the world map is not shown and the local ship is within 50 units of the
    /// sent point converted to local space, because sqrMagnitude &lt; 2500 = 50².
    /// </summary>
    [PunRPC]
    void Collosus(Vector3 coord, int cntAttack)
    {
        if (!NewGlobalMap.MapShowed)
        {
            if ((T_Core.MyShip.transform.position - (coord - NewGlobalMap.OFFSET)).sqrMagnitude < 2500)
            {
                // Outside the tutorial, the attack count is set to one less than the sender's
                // value. The 15 s timer and the placement happen either way.
                if (!TUT.TUT_enabled)
                    ColossusAttack.AttackCount = cntAttack - 1;
                ColossusAttack.collosus_attack_timer = 15;
                SynchromizeIT_collosus.PutCollosus(coord - NewGlobalMap.OFFSET);
            }
        }
    }

    /// <summary>
    /// Static sender that relies on photonView from Start. It does nothing outside a room.
    /// </summary>
    public static void ShootRPC_call_Left(int UniqueID_from,  int UniqueID_to, int CanonTovarIndx, int ZoneTeleg, float Precission, int countZalp)
    {
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("ShootL", PhotonTargets.Others,  UniqueID_from,  UniqueID_to, CanonTovarIndx, ZoneTeleg, Precission, countZalp);
        }
    }
    public static void ShootRPC_call_Right(int UniqueID_from, int UniqueID_to, int CanonTovarIndx, int ZoneTeleg, float Precission, int countZalp)
    {
        if (PhotonNetwork.inRoom)
        {
            photonView.RPC("ShootR", PhotonTargets.Others, UniqueID_from, UniqueID_to, CanonTovarIndx, ZoneTeleg, Precission, countZalp);
        }
    }

    /// <summary>
    /// Finds the shooter and the target by UniqueID in one pass and stops once both are found.
    /// Because of the else-if, a shot whose from and to IDs are equal never sets the target and is
    /// dropped, as is any shot with an unknown ID.
    /// </summary>
    [PunRPC]
    void ShootL(int UniqueID_from, int UniqueID_to, int CanonTovarIndx, int TargZone, float Precission, int ZalpCount)
    {
        Ship me = null;
        Ship targ = null;

        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
            if (sh.UniqueID == UniqueID_from)
            {
                me = sh;
                if (targ != null)
                    break;
            }
            else if (sh.UniqueID == UniqueID_to)
            {
                targ = sh;
                if (me != null)
                    break;
            }
        }
        
        if (me != null && targ != null)
        {
            // CanonTovarIndx is a child index into ConfigPanel.Singleton.TowarsList, so all
            // clients need the same list order.
            Tovar cannonBallType = ConfigPanel.Singleton.TowarsList.GetChild(CanonTovarIndx).GetComponent<Tovar>();
            // Only slot 0 of the left telegraph is replaced with the remote target before firing.
            me.Telegraph_LEFT.MyTargets[0] = targ;
            me.Telegraph_LEFT.MyTargZone[0] = TargZone;
            // Fires on the left side (true, false). The telegraph is then hidden and the left
            // cooldown set to 7.
            me.CTRL_Shoot(cannonBallType, true, false, 1, false, Precission, ZalpCount);
            me.Telegraph_LEFT.SetVisible(false);
            me.telegrCulldownL = 7;
        }
    }
    /// <summary>
    /// Mirror of ShootL for the right side: it writes Telegraph_RIGHT, fires with (false, true) and
    /// sets telegrCulldownR.
    /// </summary>
    [PunRPC]
    void ShootR(int UniqueID_from, int UniqueID_to, int CanonTovarIndx, int TargZone, float Precission, int ZalpCount)
    {
        Ship me = null;
        Ship targ = null;

        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
            if (sh.UniqueID == UniqueID_from)
            {
                me = sh;
                if (targ != null)
                    break;
            }
            else if (sh.UniqueID == UniqueID_to)
            {
                targ = sh;
                if (me != null)
                    break;
            }
        }
        if (me != null && targ != null)
        {
            Tovar cannonBallType = ConfigPanel.Singleton.TowarsList.GetChild(CanonTovarIndx).GetComponent<Tovar>();
            me.Telegraph_RIGHT.MyTargets[0] = targ;
            me.Telegraph_RIGHT.MyTargZone[0] = TargZone;
            me.CTRL_Shoot(cannonBallType, false, true, 1, false, Precission, ZalpCount);
            me.Telegraph_RIGHT.SetVisible(false);
            me.telegrCulldownR = 7;
        }
    }

    /// <summary>
    /// Receives the fast update in two parts: first the world-map marker of a player ship, then, if
    /// the sender is not on the map, the 3D ship copy.
    /// </summary>
    [PunRPC]
    void ShpHPcrd(int UniqueID, bool IsUnderAbordage, int UnderAbordID, Vector3 coord, float Rotation, bool ON_MAP, int mapindex, int HP1, int HP2, int HP3, float speedT,
        int ArtefIndex1, int ArtefIndex2, int ArtefIndex3, int ArtefIndex4, bool IsMe)
    {
        // Markers move only when IsMe is true and the sender is on the same map. Each marker gets
        // a 0.5 s sync from where it is now to coord scaled down by SCALE_COORD.
        if (IsMe && mapindex == NewGlobalMap.CurrentMapNumber)
        {
            for (int i = 0; i < Ship.MapShipsArray.Length; i++)
            {
                MapShip msh = Ship.MapShipsArray[i].GetComponent<MapShip>();
                if (msh.UniquieID == UniqueID)
                {
                    msh.OwnerOnMap = ON_MAP;
                    msh.OSM_PrevMustBeHere = msh.transform.position;
                    msh.OSM_MustBeHere = coord / NewGlobalMap.SCALE_COORD;
                    msh.OSM_SyncTime = 0.5f;
                    msh.OSM_PrevMustBeRotation = msh.transform.localRotation.eulerAngles.z;
                    // The map rotation target is -Rotation + 180. For example, 240 becomes -60.
                    msh.OSM_MustBeRotation = -Rotation + 180;
                    break;
                }
            }
        }

        if (!ON_MAP)
        {
            for (int i = 0; i < Ship.ShipsArray.Length; i++)
            {
                Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
                if (sh.UniqueID == UniqueID)
                {
                    bool tooFarAway = true;
                    // The distance is measured in global x/z, by adding this client's OFFSET to
                    // the local ship's position.
                    float dist = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x, T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z), new Vector2(coord.x, coord.z));
                    // Beyond 1650 units, or on another map, a non-tower copy is destroyed instead
                    // of updated. Shp only spawns within 1600, which leaves a 50-unit band where
                    // an existing copy is kept but no new one is created.
                    tooFarAway = dist > 1650;
                    // Towers accept only updates that do not raise case HP. For example, a local
                    // tower at 300 ignores HP1 = 350 and accepts 250.
                    if (!sh.IsTower || (sh.IsTower && HP1 <= sh.case_HP.Get()))
                    {

                        if (mapindex == NewGlobalMap.CurrentMapNumber && !tooFarAway)
                        {
                            // Position and rotation are stored as targets (MustBeHere,
                            // MustBeRotation) with SyncTime 0.5 instead of being written to the
                            // transform.
                            sh.SyncTime = 0.5f;
                            sh.MustBeHere = coord - NewGlobalMap.OFFSET;
                            sh.MustBeRotation = Rotation;


                            if (IsUnderAbordage)
                            {
                                if (sh.UnderAbordage == null)
                                {
                                    // Links the partner ship only when both ships are undefeated.
                                    // If the partner is the local ship and it was not yet
                                    // boarding, both ships also switch to view 2. The link is then
                                    // set on both sides and all four boarding areas are hidden.
                                    for (int j = 0; j < Ship.ShipsArray.Length; j++)
                                    {
                                        Ship myUnderAb = Ship.ShipsArray[j].GetComponent<Ship>();
                                        if (myUnderAb.UniqueID == UnderAbordID && !myUnderAb.DEFEATED && !sh.DEFEATED)
                                        {
                                            if (myUnderAb == T_Core.MyShip && T_Core.MyShip.UnderAbordage == null)
                                            {
                                                sh.UnderAbordage = myUnderAb;
                                                myUnderAb.UnderAbordage = sh;
                                                T_Core.MyShip.SetShipView(2);
                                                sh.SetShipView(2);
                                            }
                                            sh.UnderAbordage = myUnderAb;
                                            myUnderAb.UnderAbordage = sh;
                                            sh.BoardingArea1.SetActive(false);
                                            sh.BoardingArea2.SetActive(false);
                                            myUnderAb.BoardingArea1.SetActive(false);
                                            myUnderAb.BoardingArea2.SetActive(false);
                                            break;
                                        }
                                    } 
                                }
                            }
                            else
                            {
                                // When not boarding, only this ship's link is cleared. The former
                                // partner's link waits for that ship's own update.
                                sh.UnderAbordage = null;
                            }
                            sh.Ship_TargetSpeed = speedT;
                            sh.case_HP.Set(HP1);
                            sh.parus_HP.Set(HP2);
                            sh.team_HP.Set(HP3);
                            // Shown boarding areas are hidden again once sail HP is at least 15%
                            // of its maximum. For example, with a maximum of 1000, 150 hides them
                            // and 149 keeps them.
                            if (sh.BoardingArea1 != null && sh.BoardingArea2 != null)
                            {
                                if (sh.BoardingArea1.activeSelf || sh.BoardingArea2.activeSelf)
                                {
                                    if (sh.parus_HP.Get() >= sh.Max_HP_parus.Get() * 0.15f)
                                    {
                                        sh.BoardingArea1.SetActive(false);
                                        sh.BoardingArea2.SetActive(false);
                                    }
                                }
                            }
                            sh.ArtefactOnBoard[0] = ArtefIndex1;
                            sh.ArtefactOnBoard[1] = ArtefIndex2;
                            sh.ArtefactOnBoard[2] = ArtefIndex3;
                            sh.ArtefactOnBoard[3] = ArtefIndex4;
                            // These run after the HP and artefact fields are written, so they see
                            // the new values.
                            sh.ResetMyArtefacts();
                            sh.DamageShip(0,0,0,0,true,false);
                        }
                        else
                        {
                            // Towers are never destroyed by this handler; they are only left
                            // un-updated.
                            if (!sh.IsTower)
                            {
                                Debug.Log("call destruction");
                                Destroy(sh.gameObject);
                            }
                        }
                    }
                    // UniqueIDs are treated as unique, so the first match ends the search.
                    break;
                }
            }
        }   

    }

    /// <summary>
    /// Acts only when the value changes, so repeated messages do nothing. Starting rain lowers
    /// WEA_PrecissinOffset by 0.15, sets WEA_FireTime to 3 and raises FogPowerTarg by 0.015.
    /// Stopping rain leaves those values as they are.
    /// </summary>
    [PunRPC]
    void Rain(bool setter)
    {
        if (Events.RAIN != setter)
        {
            Events.RAIN = setter;
            if (setter)
                WeatherController.WEA_PrecissinOffset -= 0.15f;
            if (setter)
                WeatherController.WEA_FireTime = 3;
            if (setter)
                Events.FogPowerTarg += 0.015f;


            // The camera's first child must carry a ParticleSystem, whose emission follows the new
            // rain state.
            if (H_camera.CurCamera.transform.childCount != 0)
            {
                H_camera.CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = setter;
            }
        }
    }


    /// <summary>
    /// Resolves the user and up to three targets by UniqueID in one pass. An ID of 50777 never
    /// matches, so that target stays null, and an unknown user drops the message.
    /// </summary>
    [PunRPC]
    void Artef_USE(int WhoUseID, int slotUse, float power, int OctTargID, int LotTargID, int flameTargID)
    {
        Ship who = null;
        Ship targ1 = null;
        Ship targ2 = null;
        Ship targ3 = null;
        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
            if (who == null)
                if (sh.UniqueID == WhoUseID)
                    who = sh;
            if (targ1 == null)
                if (sh.UniqueID == OctTargID && OctTargID != 50777)
                    targ1 = sh;
            if (targ2 == null)
                if (sh.UniqueID == LotTargID && LotTargID != 50777)
                    targ2 = sh;
            if (targ3 == null)
                if (sh.UniqueID == flameTargID && flameTargID != 50777)
                    targ3 = sh;
        }

        if (who != null)
            who.RunArtefact(slotUse, power, targ1, targ2, targ3, false, false);
    }

    /// <summary>
    /// Applies case HP, team HP and the defeated flag to the matching ship, but skips the local
    /// ship, so its values are not overwritten by this handler.
    /// </summary>
    [PunRPC]
    void ShpHPfromClient(int UniqueID, int HPmx_c, int HPmx_t, bool defeated)
    {
        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            if (Ship.ShipsArray[i] != T_Core.MyShip.gameObject)
            {
                Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
                if (sh.UniqueID == UniqueID)
                {
                    sh.case_HP.Set(HPmx_c);
                    sh.team_HP.Set(HPmx_t);
                    sh.DEFEATED = defeated;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Addressed by UniqueID. Only the client whose own ship has that ID acts on it.
    /// </summary>
    public void AbordLoser(int UniqueID)
    {
        photonView.RPC("ABrdLOSER", PhotonTargets.Others, UniqueID);
    }

    /// <summary>
    /// When the receiver is boarding, this kills every living crew member in its own lower half
    /// (below HalfCrew) and in the opponent's upper half (from HalfCrew on).
    /// </summary>
    [PunRPC]
    void ABrdLOSER(int UniqueID)
    {
        if (T_Core.MyShip.UnderAbordage != null)
        {
            if (T_Core.MyShip.UniqueID == UniqueID)
            {
                for (int i = 0; i < T_Core.MyShip.BoardingMAIN.HalfCrew; i++)
                {
                    if (T_Core.MyShip.BoardingMAIN._CrewAsCrew[i].HPmul20 > 0)
                    {
                        T_Core.MyShip.BoardingMAIN._CrewAsCrew[i].HPmul20 = 0;
                        T_Core.MyShip.BoardingMAIN._CrewAsCrew[i].Death();
                    }
                }
                for (int i = T_Core.MyShip.UnderAbordage.BoardingMAIN.HalfCrew; i < T_Core.MyShip.UnderAbordage.BoardingMAIN._Crew.Length; i++)
                {
                    if (T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].HPmul20 > 0)
                    {
                        T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].HPmul20 = 0;
                        T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].Death();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores the opponent's boarding stats, reload and damage range on the receiver's copy of the
    /// opponent. Nothing happens when not boarding or when the ID is not the local ship's.
    /// </summary>
    [PunRPC]
    void ABrdValues(int UniqueID, int fly, int pois, bool def, int relo, int min, int max)
    {
        if (T_Core.MyShip.UnderAbordage != null)
        {
            if (T_Core.MyShip.UniqueID == UniqueID)
            {
                T_Core.MyShip.UnderAbordage.BoardingMAIN.CanFlyTeamPart.Set(fly);
                T_Core.MyShip.UnderAbordage.BoardingMAIN.CanPoisTeamPart.Set(pois);
                T_Core.MyShip.UnderAbordage.BoardingMAIN.DefAll4Rank = def;
                T_Core.MyShip.UnderAbordage.BoardingMAIN.OPONENT_MULTI_Reload = relo;
                T_Core.MyShip.UnderAbordage.BoardingMAIN.OPONENT_MULTI_DamageMin = min;
                T_Core.MyShip.UnderAbordage.BoardingMAIN.OPONENT_MULTI_DamageMax = max;
            }
        }
    }

    /// <summary>
    /// Updates one crew slot of the opponent copy. creNum is used directly as an index, so the
    /// sender's slot layout must match this client's.
    /// </summary>
    [PunRPC]
    void ABrd(int UniqueID, int creNum, int hp, bool active, int rank)
    {
        if (T_Core.MyShip.UnderAbordage != null)
        {
            if (T_Core.MyShip.UniqueID == UniqueID)
            {
                // A slot is switched off only if it is in the lower half, below HalfCrew.
                if (T_Core.MyShip.UnderAbordage.BoardingMAIN._Crew[creNum].activeSelf && !active && creNum < T_Core.MyShip.UnderAbordage.BoardingMAIN.HalfCrew)
                {
                    T_Core.MyShip.UnderAbordage.BoardingMAIN._Crew[creNum].SetActive(false);
                }
                if (active)
                {
                    if (T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[creNum].HPmul20 != hp)
                    {
                        T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[creNum].HPmul20 = hp;
                        T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[creNum].RefreshHP();
                        // A changed HP of 0 or below moves the crew member to action state 6,
                        // unless it is already in that state.
                        if (hp <= 0 && T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[creNum].ActionSTATE != 6)
                        {
                            T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[creNum].SetAction(6, 0);
                        }
                    }
                    // The rank color is refreshed only when the rank actually changed.
                    if (T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[creNum].Rank != rank)
                    {
                        T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[creNum].Rank = rank;
                        T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[creNum].SetRankColor();
                    }
                }
            }
        }
    }

    [PunRPC]
    void ABrd_prior(int UniqueID, int creNum, bool Priored)
    {
        if (T_Core.MyShip.UnderAbordage != null)
        {
            if (T_Core.MyShip.UniqueID == UniqueID)
            {
                // Writes into the opponent copy's crew, at the upper-half indices the sender
                // iterates.
                T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[creNum].ImPriored = Priored;
            }
        }
    }
    [PunRPC]
    void ABrdEnem_prior(int UniqueID, int creNum, bool Priored)
    {
        if (T_Core.MyShip.UnderAbordage != null)
        {
            if (T_Core.MyShip.UniqueID == UniqueID)
            {
                // Writes into the receiver's own crew, at the lower-half indices that the sender
                // read from its opponent, which is this ship.
                T_Core.MyShip.BoardingMAIN._CrewAsCrew[creNum].ImPriored = Priored;
            }
        }
    }

    /// <summary>
    /// UnderAbordage must be set before calling, because its UniqueID addresses the opponent.
    /// </summary>
    public void ABrd_FLY_call()
    {
        if (PhotonNetwork.inRoom) { photonView.RPC("ABrd_FLY", PhotonTargets.Others, T_Core.MyShip.UnderAbordage.UniqueID); }
    }
    [PunRPC]
    void ABrd_FLY(int UniqueID)
    {
        if (T_Core.MyShip.UnderAbordage != null)
        {
            if (T_Core.MyShip.UniqueID == UniqueID)
            {
                // Runs FlyHere(false) on the receiver's own boarding area.
                T_Core.MyShip.BoardingMAIN.FlyHere(false);
            }
        }
    }
    /// <summary>
    /// UnderAbordage must be set before calling, because its UniqueID addresses the opponent.
    /// </summary>
    public void ABrd_POIS_call()
    {
        if (PhotonNetwork.inRoom) { photonView.RPC("ABrd_POIS", PhotonTargets.Others, T_Core.MyShip.UnderAbordage.UniqueID); }
    }
    [PunRPC]
    void ABrd_POIS(int UniqueID)
    {
        if (T_Core.MyShip.UnderAbordage != null)
        {
            if (T_Core.MyShip.UniqueID == UniqueID)
            {
                // Runs PoisHere on the receiver's copy of the sender's boarding area.
                T_Core.MyShip.UnderAbordage.BoardingMAIN.PoisHere();
            }
        }
    }

    public void GainXP_call(int cnt)
    {
        if (PhotonNetwork.inRoom) { photonView.RPC("giveXP", PhotonTargets.Others, cnt, T_Core.MyShip.UniqueID); }
    }
    /// <summary>
    /// Grants XP only while the fight UI is active and the sender's ship exists here as a non-local
    /// ship.
    /// </summary>
    [PunRPC]
    void giveXP(int cnt, int ID)
    {
        if (NEW_UI_aditional.singletne.UI_fight.activeSelf)
        {
            bool succsessForMe = false;

            for (int i = 0; i < Ship.ShipsArray.Length; i++)
            {
                if (Ship.ShipsArray[i] != T_Core.MyShip.gameObject)
                {
                    Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
                    if (sh.UniqueID == ID)
                    {
                        succsessForMe = true;
                        break;
                    }
                }
            }
            if (succsessForMe)
            {
                // Amounts above 1 are halved with integer division and raised back to at least 1:
                // 7 becomes 3, 3 becomes 1 and 2 becomes 1. Values of 1 or less pass through
                // unchanged.
                if (cnt > 1)
                {
                    cnt /= 2;
                    if (cnt <= 1) { cnt = 1; }
                }
                ConfigPanel.ChangeXpPoints(cnt, true);
            }
        }
    }


    /// <summary>
    /// If achievement 14's value is below 50, this sets it to 100, unlocks the achievement and
    /// shows child 1 of its button. Values of 50 or more are left alone.
    /// </summary>
    [PunRPC]
    void DevMet()
    {
        if (H_Achieves.AchValue[14].Get() < 50)
        {
            H_Achieves.AchValue[14].Set(100);
            H_Achieves.UnlockAchieve(14, true, false);
            H_Achieves.singletone.AchievesAsBtn[14].transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Counts distinct names met. A name already in reciverNames is ignored. Otherwise it fills the
    /// first slot holding a single space, and the counter rises by one up to 10, unlocking at
    /// exactly 10. With no free slot, the name is neither stored nor counted.
    /// </summary>
    [PunRPC]
    void DevMeterMeet(string nameYouMeet)
    {
        bool allReadyTrueName = false;
        for (int i = 0; i < H_Achieves.reciverNames.Length; i++)
        {
            if (H_Achieves.reciverNames[i] == nameYouMeet)
            {
                allReadyTrueName = true;
            }
        }
        if (!allReadyTrueName)
        {
            bool Added = false;
            for (int i = 0; i < H_Achieves.reciverNames.Length; i++)
            {
                if (H_Achieves.reciverNames[i] == " ")
                {
                    H_Achieves.reciverNames[i] = nameYouMeet;
                    Added = true;
                    break;
                }
            }

            if (Added && H_Achieves.AchValue[14].Get() < 10)
            {
                H_Achieves.AchValue[14] += 1;
                if (H_Achieves.AchValue[14].Get() == 10)
                {
                    H_Achieves.UnlockAchieve(14, true, false);
                }
            }
        }
    }

    /// <summary>
    /// Receives the full ship description. It classifies the faction, fills the player name slots,
    /// keeps a world-map marker for player ships and, at sea, updates, destroys or spawns the local
    /// copy.
    /// </summary>
    [PunRPC]
    void Shp(int LinkParam, int UniqueID, Vector3 coord, float rot, bool ONMAP, int MapIndex, float Poison, bool FireShip, float Blindness, bool Surrender,
        int FlagIndex, int FracIndex,  int HerbIndex, int CaseColor, int HPmx_c, int HPmx_p, int HPmx_t, int dCase, int dPars, int dTeam, int DecoInx_Aura, int DecoInx_Bort, int DecoInx_Nose,
        int DecoInx_Path, int DecoInx_Watr, string NaME, bool AllayToAll)
    {
        // The flags use the faction index exactly as received, so it is saved before any
        // adjustment.
        int backup_FracIdx_S002 = FracIndex;
        // Values of 500 or more pass unchanged. Smaller ones lose up to three steps of 100, then
        // get 100 added back when the ship counts as hostile. For example, 203 becomes 3, and then
        // 103 if the local faction is 1. Exactly 200 ends at 100, not 0.
        if (FracIndex < 500)
        {
            if (FracIndex > 100) { FracIndex -= 100; }
            if (FracIndex > 100) { FracIndex -= 100; }
            if (FracIndex > 100) { FracIndex -= 100; }
            // A ship counts as hostile when the local ship is not on the Health layer, the
            // factions differ, the sender is not ally-to-all, and either the sender has no player
            // name or all-ally mode is off here.
            if (T_Core.MyShip.gameObject.layer != (int)WhoIsWho.Health && FracIndex != T_Core.MyShip.FracIndex && !AllayToAll)
            {
                if (NaME.Length <= 1 || !MUL_ALL_ALLAY)
                {
                    FracIndex += 100;
                }
            }
        }

        // Player names longer than one character fill the first free ('-') slot of player 2 or 3,
        // unless already shown. With both slots full, further names are not shown.
        if (NaME.Length > 1 && player2_name.text != NaME && player3_name.text != NaME)
        {
            if (player2_name.text == "-")
            {
                player2_name.text = NaME;
            }
            else if (player3_name.text == "-")
            {
                player3_name.text = NaME;
            }
        }
        // Only ships with a player name get world-map markers, and only for the map this client is
        // on.
        if (NaME.Length > 1 && MapIndex == NewGlobalMap.CurrentMapNumber)
        {
            bool alreadyInList = false;
            for (int i = 0; i < Ship.MapShipsArray.Length; i++)
            {
                if (T_Core.MyShip.UniqueID != UniqueID)
                {
                    MapShip msh = Ship.MapShipsArray[i].GetComponent<MapShip>();
                    if (msh.UniquieID == UniqueID)
                    {
                        alreadyInList = true;
                        msh.Fraction = FracIndex;
                        msh.transform.GetChild(0).GetChild(3).GetComponent<H_Flag>().SetFlag(backup_FracIdx_S002);
                        msh.transform.GetChild(0).GetChild(4).GetComponent<H_Flag>().SetFlag(backup_FracIdx_S002);
                        msh.OwnerOnMap = ONMAP;
                        break;
                    }
                }
            }
            if (!alreadyInList && MapIndex == NewGlobalMap.CurrentMapNumber)
            {
                // A new marker is placed at coord scaled down by SCALE_COORD, parented next to the
                // local ship marker, and appended to MapShipsArray.
                GameObject oth = (GameObject)Instantiate(OtherShipOnMap_Prefab, coord / NewGlobalMap.SCALE_COORD, H_math.ZeroAngle);
                oth.transform.parent = NewGlobalMap.singletone.ShipPoint.parent;
                oth.transform.localRotation = H_math.ZeroAngle;

                int newLenght = Ship.MapShipsArray.Length + 1;
                // Array.Resize allocates a new array and updates the static field, so references
                // held elsewhere to the old array do not see the new entry.
                System.Array.Resize(ref Ship.MapShipsArray, newLenght);
                Ship.MapShipsArray[newLenght - 1] = oth;

                MapShip MSH = oth.GetComponent<MapShip>();
                MSH.UniquieID = UniqueID;
                MSH.Fraction = FracIndex;
                MSH.OwnerOnMap = ONMAP;
                // WasFraction starts one below Fraction, so the two differ when the marker is
                // created.
                MSH.WasFraction = FracIndex - 1;

                MSH.PlayerName.text = "\n\n\n" + NaME;
                MSH.transform.GetChild(0).GetChild(3).GetComponent<H_Flag>().SetFlag(backup_FracIdx_S002);
                MSH.transform.GetChild(0).GetChild(4).GetComponent<H_Flag>().SetFlag(backup_FracIdx_S002);
            }
        }

        // At sea, a ship already known here is updated or removed. Otherwise it may be spawned.
        if (!ONMAP)
        {
            bool alreadyInList = false;
            for (int i = 0; i < Ship.ShipsArray.Length; i++)
            {
                if (Ship.ShipsArray[i] != T_Core.MyShip.gameObject)
                {
                    Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
                    if (sh.UniqueID == UniqueID)
                    {
                        alreadyInList = true;
                        // On the same map, the status, maximum HP and defence values are copied.
                        // On another map, the local copy is destroyed.
                        if (MapIndex == NewGlobalMap.CurrentMapNumber)
                        {
                            sh.ESC_SURREND = Surrender;
                            sh.PoisonTimer = Poison;
                            sh.FireOnShip = FireShip;
                            sh.BlindTimer = Blindness;

                            sh.Max_HP_case.Set(HPmx_c);
                            sh.Max_HP_parus.Set(HPmx_p);
                            sh.Max_HP_team.Set(HPmx_t);
                            sh.DefenceCase = dCase;
                            sh.DefenceParus = dPars;
                            sh.DefenceTeam = dTeam;

                            sh.SetFlag(FlagIndex, false);
                            // The marker is rebuilt only when the faction changed. The old marker
                            // is destroyed and a fresh T_Core.MySelf.Marker is parented at the
                            // ship's origin. It is recoloured for indices below 100, or has child
                            // 6 hidden for offset (hostile) indices.
                            if (sh.FracIndex != FracIndex)
                            {
                                if (sh.MyMarker != null)
                                {
                                    Destroy(sh.MyMarker);
                                }

                                GameObject Marker_Cache = (GameObject)Instantiate(T_Core.MySelf.Marker);
                                sh.MyMarker = Marker_Cache;
                                sh.MyMarker.transform.SetParent(sh.transform);
                                sh.MyMarker.transform.localPosition = Vector3.zero;

                                if (FracIndex < 100)
                                {
                                    sh.MyMarker.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32(85, 208, 255, 155);
                                    sh.MyMarker.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32(13, 88, 176, 144);
                                    sh.MyMarker.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32(68, 177, 255, 152);
                                }
                                else
                                {
                                    sh.MyMarker.transform.GetChild(6).gameObject.SetActive(false);
                                }
                                // GetComponent returns null when the child has no Text, and the
                                // label reference is taken only in that case, so MyMarkerLabel
                                // keeps its earlier value otherwise.
                                if (sh.MyMarker.transform.GetChild(8).GetComponent<Text>() != null)
                                {
                                    sh.MyMarkerLabel = sh.MyMarker.transform.GetChild(8).GetComponent<Text>();
                                }
                                sh.SetFlag(FracIndex, true);
                            }
                            sh.SetHerb(HerbIndex);

                            sh.SetCaseColor(CaseColor);
                            sh.SetDecor_Aura(DecoInx_Aura);
                            sh.SetDecor_Bort(DecoInx_Bort);
                            sh.SetDecor_Nose(DecoInx_Nose);
                            sh.SetDecor_Patch(DecoInx_Path);
                            sh.SetDecor_Water(DecoInx_Watr);
                            sh.MultiplayerName = NaME;
                            // A player name turns the copy into a non-AI ship and shows the name
                            // on the marker label.
                            if (NaME.Length > 1 && sh.MyMarker != null)
                            {
                                sh.MyMarkerLabel.gameObject.SetActive(true);
                                sh.MyMarkerLabel.text = NaME;
                                sh.is_AI = false;
                            }
                        }
                        else
                        {
                            Debug.Log("call destruction");
                            Destroy(sh.gameObject);
                        }
                        break;
                    }
                }
            }
            // tooFarAway stays true for known ships, so the spawn below runs only for unknown
            // ships that are within 1600 global units and on the same map.
            bool tooFarAway = true;
            if (!alreadyInList)
            {
                float dist = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x, T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z), new Vector2(coord.x, coord.z));
                tooFarAway = dist > 1600;
            }
            if (!tooFarAway && !alreadyInList && MapIndex == NewGlobalMap.CurrentMapNumber)
            {
                ShipParams sp = null;
                // A non-negative LinkParam leaves sp null and spawns through the LinkParam
                // overload. A negative one selects enemy template -LinkParam - 1, so -3 gives
                // child 2.
                if (LinkParam >= 0)
                {
                    sp = null;
                }
                else
                {
                    sp = ShipListLoader.SingletoneEnemy.transform.GetChild(-LinkParam - 1).GetComponent<ShipParams>();
                }
                // Listed creature templates are not spawned. Instead, an inactive ReqToKill ship
                // with this UniqueID in any MicroEvent is reactivated at the sent local position
                // and yaw, and the ship list is rebuilt. The method returns here whether or not a
                // match was found.
                if (sp != null && (sp.ID == "SYS_kraken" || sp.ID == "SYS_kraken_small" || sp.ID == "SYS_unicorn" || sp.ID == "SYS_crab" || sp.ID == "SYS_crab_small"))
                {
                    MicroEvent[] micrEvnts = (MicroEvent[])FindObjectsOfType(typeof(MicroEvent));
                    foreach (MicroEvent mi in micrEvnts)
                    {
                        for (int i = 0; i < mi.ReqToKill.Length; i++)
                        {
                            if (mi.ReqToKill[i] != null && mi.ReqToKill[i].UniqueID == UniqueID && !mi.ReqToKill[i].gameObject.activeSelf)
                            {
                                mi.ReqToKill[i].gameObject.SetActive(true);
                                mi.ReqToKill[i].transform.position = coord - NewGlobalMap.OFFSET;
                                Vector3 curRot = mi.ReqToKill[i].transform.rotation.eulerAngles;
                                curRot.y = rot;
                                mi.ReqToKill[i].transform.rotation = Quaternion.Euler(curRot);
                                Ship.RecalcShipList();
                            }
                        }
                    }
                    return;
                }
                else if (sp == null)
                {
                    // Spawns at local x/z, which is coord minus this client's OFFSET.
                    T_Core.MySelf.InitShipAsPlayer(LinkParam, UniqueID, FracIndex, -1, coord.x - NewGlobalMap.OFFSET.x, coord.z - NewGlobalMap.OFFSET.z, rot, false, false, 0.4f, false, null);
                }
                else
                {
                    T_Core.MySelf.InitShipAsPlayer(sp, UniqueID, FracIndex, coord.x - NewGlobalMap.OFFSET.x, coord.z - NewGlobalMap.OFFSET.z, rot, false, false, 0.4f, false, false, backup_FracIdx_S002, null);
                }

                // T_Core.LastSpounedShip is read right after the InitShipAsPlayer call above, so
                // it refers to the ship that call created.
                Ship sh = T_Core.LastSpounedShip;
                sh.ESC_SURREND = Surrender;
                sh.PoisonTimer = Poison;
                sh.FireOnShip = FireShip;
                sh.BlindTimer = Blindness;
                sh.MustBeHere = coord - NewGlobalMap.OFFSET;

                // A new ship gets both flags. The update path sets the faction flag only when the
                // faction changes.
                sh.SetFlag(FlagIndex, false);
                sh.SetFlag(FracIndex, true);

                sh.SetHerb(HerbIndex);

                sh.DefenceCase = dCase;
                sh.DefenceParus = dPars;
                sh.DefenceTeam = dTeam;

                sh.SetCaseColor(CaseColor);
                sh.SetDecor_Aura(DecoInx_Aura);
                sh.SetDecor_Bort(DecoInx_Bort);
                sh.SetDecor_Nose(DecoInx_Nose);
                sh.SetDecor_Patch(DecoInx_Path);
                sh.SetDecor_Water(DecoInx_Watr);
                sh.MultiplayerName = NaME;
                // Same rule as the update path: a player name shows the label and clears is_AI.
                if (NaME.Length > 1 && sh.MyMarker != null)
                {
                    sh.MyMarkerLabel.gameObject.SetActive(true);
                    sh.MyMarkerLabel.text = NaME;
                    sh.is_AI = false;
                }
            }
        }
        else
        {
            // The sender is on the world map, so every non-local copy with this UniqueID is
            // destroyed. This loop has no break.
            for (int i = 0; i < Ship.ShipsArray.Length; i++)
            {
                if (Ship.ShipsArray[i] != T_Core.MyShip.gameObject)
                {
                    Ship sh = Ship.ShipsArray[i].GetComponent<Ship>();
                    if (sh.UniqueID == UniqueID)
                    {
                        Debug.Log("call destruction" + sh.gameObject.name);
                        Destroy(sh.gameObject);
                    }
                }
            }
        }
    }
}
