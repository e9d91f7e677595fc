/// <summary>
/// Holds string constants that name asset paths, each a slash-separated path under a top-level
/// folder such as Eff, GachaEx, Other, UI, Settings or Prefabs, ending in a file name with no
/// extension. The class has no methods and no state, so callers only read the constants. Most names
/// are built by joining the path segments with the slashes removed: UI/Arena/ArenaTop becomes
/// UIArenaArenaTop, and the word appears twice because the folder and the file share a prefix.
/// Because these are const, their values are copied into every caller at compile time, so a changed
/// value needs the callers rebuilt.
/// </summary>
public static class PrefabPath
{
	/// <summary>
	/// The Eff entries nest below an EffParticle subfolder, so Eff/EffParticle/BoxLine joins to
	/// EffEffParticleBoxLine. The doubled Eff comes from the top folder and the subfolder, not from
	/// the file.
	/// </summary>
	public const string EffEffParticleBoxLine = "Eff/EffParticle/BoxLine";
	public const string EffEffParticleCommon = "Eff/EffParticle/Common";
	public const string EffEffParticleEnemyDie = "Eff/EffParticle/EnemyDie";
	public const string EffEffParticleResult = "Eff/EffParticle/Result";
	public const string EffEffParticleStar = "Eff/EffParticle/Star";
	/// <summary>
	/// Segments keep their case when joined, so the lowercase gacha, picture and effect_line
	/// segments show in the name as they are. The underscore stays because only slashes are
	/// dropped.
	/// </summary>
	public const string GachaExgachapictureeffect_line = "GachaEx/gacha/picture/effect_line";
	/// <summary>
	/// This is the only entry under the Other folder, and it points at a file named Atlas inside
	/// AtlasBase.
	/// </summary>
	public const string OtherAtlasBaseAtlas = "Other/AtlasBase/Atlas";
	/// <summary>
	/// The UI entries are ordered alphabetically by their second segment, from Arena through World.
	/// Within a folder, Button files and window or panel files share the same group and are told
	/// apart only by what follows the folder word.
	/// </summary>
	public const string UIArenaArenaBattleCutIn = "UI/Arena/ArenaBattleCutIn";
	public const string UIArenaArenaBattleLoserPanel = "UI/Arena/ArenaBattleLoserPanel";
	public const string UIArenaArenaBattleStart = "UI/Arena/ArenaBattleStart";
	public const string UIArenaArenaBattleWinnerPanel = "UI/Arena/ArenaBattleWinnerPanel";
	public const string UIArenaArenaDrawPanel = "UI/Arena/ArenaDrawPanel";
	public const string UIArenaArenaRanking = "UI/Arena/ArenaRanking";
	public const string UIArenaArenaRankingDetail = "UI/Arena/ArenaRankingDetail";
	public const string UIArenaArenaRankingSelectWindow = "UI/Arena/ArenaRankingSelectWindow";
	public const string UIArenaArenaResult = "UI/Arena/ArenaResult";
	public const string UIArenaArenaResultItemPopWindow = "UI/Arena/ArenaResultItemPopWindow";
	public const string UIArenaArenaSelectWindow = "UI/Arena/ArenaSelectWindow";
	public const string UIArenaArenaTop = "UI/Arena/ArenaTop";
	public const string UIArenaButtonArenaGuildRanking = "UI/Arena/ButtonArenaGuildRanking";
	public const string UIArenaButtonArenaRanking = "UI/Arena/ButtonArenaRanking";
	public const string UIArenaButtonArenaRankingSelect = "UI/Arena/ButtonArenaRankingSelect";
	public const string UIArenaButtonArenaSelect = "UI/Arena/ButtonArenaSelect";
	public const string UIBannerBannerPointer = "UI/Banner/BannerPointer";
	public const string UIBannerBanners = "UI/Banner/Banners";
	public const string UIBattleBattleClearFailedPanel = "UI/Battle/BattleClearFailedPanel";
	public const string UIBattleBattleClearPanel = "UI/Battle/BattleClearPanel";
	/// <summary>
	/// Numbered variants such as BattleEnemySpecialSkill1 and 2, and BattleSpecialSkill1 to 3, are
	/// separate assets, each with its own path. Nothing in this class chooses among them by number,
	/// so a caller that picks one by index must map the index to a constant itself.
	/// </summary>
	public const string UIBattleBattleEnemySpecialSkill1 = "UI/Battle/BattleEnemySpecialSkill1";
	public const string UIBattleBattleEnemySpecialSkill2 = "UI/Battle/BattleEnemySpecialSkill2";
	public const string UIBattleBattleEnemyUnit = "UI/Battle/BattleEnemyUnit";
	public const string UIBattleBattleFinishPanel = "UI/Battle/BattleFinishPanel";
	public const string UIBattleBattleMessagePanel = "UI/Battle/BattleMessagePanel";
	public const string UIBattleBattlePhasePanel = "UI/Battle/BattlePhasePanel";
	public const string UIBattleBattlePhaseScore = "UI/Battle/BattlePhaseScore";
	public const string UIBattleBattlePhaseScoreLabel = "UI/Battle/BattlePhaseScoreLabel";
	public const string UIBattleBattleQuiz = "UI/Battle/BattleQuiz";
	public const string UIBattleBattleResult = "UI/Battle/BattleResult";
	public const string UIBattleBattleSpecialSkill1 = "UI/Battle/BattleSpecialSkill1";
	public const string UIBattleBattleSpecialSkill2 = "UI/Battle/BattleSpecialSkill2";
	public const string UIBattleBattleSpecialSkill3 = "UI/Battle/BattleSpecialSkill3";
	public const string UIBattleBattleUnitFrame = "UI/Battle/BattleUnitFrame";
	public const string UIBattleBattleWarningPanel = "UI/Battle/BattleWarningPanel";
	public const string UIBattleScorePlus = "UI/Battle/ScorePlus";
	public const string UIBattleTurn = "UI/Battle/Turn";
	/// <summary>
	/// Drop and Effect sit one folder below UI/Battle, so their names carry three folder words
	/// before the file. For example, UI/Battle/Drop/GoldDrop gives UIBattleDropGoldDrop.
	/// </summary>
	public const string UIBattleDropGoldDrop = "UI/Battle/Drop/GoldDrop";
	public const string UIBattleDropItemDrop = "UI/Battle/Drop/ItemDrop";
	public const string UIBattleDropUnitDrop = "UI/Battle/Drop/UnitDrop";
	public const string UIBattleEffectDamage = "UI/Battle/Effect/Damage";
	public const string UIBattleEffectEffect = "UI/Battle/Effect/Effect";
	public const string UIBattleEffectScoreAdd = "UI/Battle/Effect/ScoreAdd";
	/// <summary>
	/// ScoreAdd on the line above is the unsuffixed file, and this entry is a separate file whose
	/// name ends in Type2.
	/// </summary>
	public const string UIBattleEffectScoreAddType2 = "UI/Battle/Effect/ScoreAddType2";
	public const string UIBattleEffectStEffect = "UI/Battle/Effect/StEffect";
	public const string UIBookBookUnitConfirm = "UI/Book/BookUnitConfirm";
	public const string UICoinShopButtonCoinShop = "UI/CoinShop/ButtonCoinShop";
	public const string UICoinShopButtonCoinShopPackage = "UI/CoinShop/ButtonCoinShopPackage";
	public const string UICoinShopButtonCoinShopPackageReward = "UI/CoinShop/ButtonCoinShopPackageReward";
	public const string UICoinShopButtonCoinShopSale = "UI/CoinShop/ButtonCoinShopSale";
	public const string UICoinShopButtonCoinShopSaleIcon = "UI/CoinShop/ButtonCoinShopSaleIcon";
	public const string UICoinShopButtonTradeItem = "UI/CoinShop/ButtonTradeItem";
	public const string UICoinShopCoinShopCompleteWindow = "UI/CoinShop/CoinShopCompleteWindow";
	public const string UICoinShopCoinShopConfirmLabel1 = "UI/CoinShop/CoinShopConfirmLabel1";
	public const string UICoinShopCoinShopConfirmLabel2 = "UI/CoinShop/CoinShopConfirmLabel2";
	public const string UICoinShopCoinShopConfirmWindow = "UI/CoinShop/CoinShopConfirmWindow";
	public const string UICoinShopCoinShopPackageRewardWindow = "UI/CoinShop/CoinShopPackageRewardWindow";
	public const string UICoinShopCoinShopPackageWindow = "UI/CoinShop/CoinShopPackageWindow";
	public const string UICoinShopCoinShopPaymentBonusRankUpWindow = "UI/CoinShop/CoinShopPaymentBonusRankUpWindow";
	public const string UICoinShopCoinShopPaymentBonusWindow = "UI/CoinShop/CoinShopPaymentBonusWindow";
	public const string UICoinShopCoinShopTop = "UI/CoinShop/CoinShopTop";
	public const string UICoinShopCoinShopTrade = "UI/CoinShop/CoinShopTrade";
	public const string UICommonBasePageItemPanel = "UI/Common/BasePageItemPanel";
	public const string UICommonBasePagePanel = "UI/Common/BasePagePanel";
	public const string UICommonPanel = "UI/Common/Panel";
	public const string UIComposeComposeExecuteNew = "UI/Compose/ComposeExecuteNew";
	public const string UIComposeComposeInfo = "UI/Compose/ComposeInfo";
	public const string UIComposeComposeResult = "UI/Compose/ComposeResult";
	public const string UIComposeLimitExecute = "UI/Compose/LimitExecute";
	public const string UIComposeLimitInfo = "UI/Compose/LimitInfo";
	public const string UICoopCoopBattleEnemyUnit = "UI/Coop/CoopBattleEnemyUnit";
	public const string UICoopCoopBattleTimeUpPanel = "UI/Coop/CoopBattleTimeUpPanel";
	public const string UICoopCoopButton1 = "UI/Coop/CoopButton1";
	public const string UICoopCoopCodeWindow = "UI/Coop/CoopCodeWindow";
	public const string UICoopCoopHelpWindow = "UI/Coop/CoopHelpWindow";
	public const string UICoopCoopHelpWindowIDOnly = "UI/Coop/CoopHelpWindowIDOnly";
	public const string UICoopCoopInfoWindow = "UI/Coop/CoopInfoWindow";
	public const string UICoopCoopList = "UI/Coop/CoopList";
	public const string UICoopCoopMoveLog = "UI/Coop/CoopMoveLog";
	public const string UICoopCoopMoveStamp = "UI/Coop/CoopMoveStamp";
	public const string UICoopCoopResult = "UI/Coop/CoopResult";
	public const string UICoopCoopResultFailed = "UI/Coop/CoopResultFailed";
	/// <summary>
	/// This debug asset is listed among the regular constants, and the class does not keep debug
	/// paths apart from the others. UIWindowDebugCodeWindow and UIWindowDebugWarningFit further
	/// down sit the same way, in the Window group.
	/// </summary>
	public const string UIDebugEffectEdit = "UI/Debug/EffectEdit";
	public const string UIDungeonButtonDungeonInfoScoreRanking = "UI/Dungeon/ButtonDungeonInfoScoreRanking";
	public const string UIDungeonButtonDungeonQuestion = "UI/Dungeon/ButtonDungeonQuestion";
	public const string UIDungeonDungeonInfoScoreRanking = "UI/Dungeon/DungeonInfoScoreRanking";
	public const string UIDungeonDungeonInfoScoreWindow = "UI/Dungeon/DungeonInfoScoreWindow";
	public const string UIDungeonDungeonInfoWindow = "UI/Dungeon/DungeonInfoWindow";
	public const string UIDungeonDungeonQuestionWindow = "UI/Dungeon/DungeonQuestionWindow";
	public const string UIDungeonDungeonResult = "UI/Dungeon/DungeonResult";
	public const string UIDungeonDungeonResultAnswerButton = "UI/Dungeon/DungeonResultAnswerButton";
	public const string UIDungeonDungeonResultAnswerDetailWindow = "UI/Dungeon/DungeonResultAnswerDetailWindow";
	public const string UIDungeonDungeonResultAnswerWindow = "UI/Dungeon/DungeonResultAnswerWindow";
	public const string UIDungeonDungeonResultFailed = "UI/Dungeon/DungeonResultFailed";
	public const string UIDungeonDungeonResultScoreRewardWindow = "UI/Dungeon/DungeonResultScoreRewardWindow";
	public const string UIDungeonDungeonResultScoreWindow = "UI/Dungeon/DungeonResultScoreWindow";
	public const string UIEvolutionEvolutionExecute = "UI/Evolution/EvolutionExecute";
	public const string UIEvolutionEvolutionInfo = "UI/Evolution/EvolutionInfo";
	public const string UIFooterFooter = "UI/Footer/Footer";
	public const string UIFriendButtonFriend = "UI/Friend/ButtonFriend";
	public const string UIFriendFriendConfrimWindow = "UI/Friend/FriendConfrimWindow";
	public const string UIFriendFriendDetailWindow = "UI/Friend/FriendDetailWindow";
	public const string UIFriendFriendListPage = "UI/Friend/FriendListPage";
	public const string UIFriendFriendSortWindow = "UI/Friend/FriendSortWindow";
	public const string UIGachaGachaForm1 = "UI/Gacha/GachaForm1";
	public const string UIGachaGachaForm2 = "UI/Gacha/GachaForm2";
	public const string UIGachaGachaFormTicket = "UI/Gacha/GachaFormTicket";
	public const string UIGachaGachaNewResultEx = "UI/Gacha/GachaNewResultEx";
	public const string UIGachaGachaTopNew = "UI/Gacha/GachaTopNew";
	public const string UIGachaGachaTopNewTicket = "UI/Gacha/GachaTopNewTicket";
	/// <summary>
	/// Guild chat rows are four separate button assets, ButtonGuildChat, ButtonGuildChatOtherText,
	/// ButtonGuildChatSelf and ButtonGuildChatSystem, each with its own constant.
	/// </summary>
	public const string UIGuildButtonApplyList = "UI/Guild/ButtonApplyList";
	public const string UIGuildButtonGuildChat = "UI/Guild/ButtonGuildChat";
	public const string UIGuildButtonGuildChatOtherText = "UI/Guild/ButtonGuildChatOtherText";
	public const string UIGuildButtonGuildChatSelf = "UI/Guild/ButtonGuildChatSelf";
	public const string UIGuildButtonGuildChatSystem = "UI/Guild/ButtonGuildChatSystem";
	public const string UIGuildButtonGuildMember = "UI/Guild/ButtonGuildMember";
	public const string UIGuildButtonInviteList = "UI/Guild/ButtonInviteList";
	public const string UIGuildButtonSearchGuildResult = "UI/Guild/ButtonSearchGuildResult";
	public const string UIGuildButtonSearchInviteResult = "UI/Guild/ButtonSearchInviteResult";
	public const string UIGuildButtonSelfApplyList = "UI/Guild/ButtonSelfApplyList";
	public const string UIGuildButtonSelfInviteList = "UI/Guild/ButtonSelfInviteList";
	public const string UIGuildGuildApplyList = "UI/Guild/GuildApplyList";
	public const string UIGuildGuildChat = "UI/Guild/GuildChat";
	public const string UIGuildGuildChatStamp = "UI/Guild/GuildChatStamp";
	public const string UIGuildGuildChatStampSelectWindow = "UI/Guild/GuildChatStampSelectWindow";
	public const string UIGuildGuildCreate = "UI/Guild/GuildCreate";
	public const string UIGuildGuildEmblemIcon = "UI/Guild/GuildEmblemIcon";
	public const string UIGuildGuildEmblemIconSelectWindow = "UI/Guild/GuildEmblemIconSelectWindow";
	public const string UIGuildGuildInviteList = "UI/Guild/GuildInviteList";
	public const string UIGuildGuildJobWindow = "UI/Guild/GuildJobWindow";
	public const string UIGuildGuildMemberList = "UI/Guild/GuildMemberList";
	public const string UIGuildGuildOptionWindow = "UI/Guild/GuildOptionWindow";
	public const string UIGuildGuildSelfApplyList = "UI/Guild/GuildSelfApplyList";
	public const string UIGuildGuildSelfInviteList = "UI/Guild/GuildSelfInviteList";
	public const string UIGuildGuildSetting = "UI/Guild/GuildSetting";
	public const string UIGuildGuildTop = "UI/Guild/GuildTop";
	public const string UIGuildGuildTopPre = "UI/Guild/GuildTopPre";
	public const string UIGuildSearchGuildResult = "UI/Guild/SearchGuildResult";
	public const string UIGuildSearchGuildWindow = "UI/Guild/SearchGuildWindow";
	public const string UIGuildSearchInviteResult = "UI/Guild/SearchInviteResult";
	public const string UIHeaderArenaHeader = "UI/Header/ArenaHeader";
	public const string UIHeaderCoinHeader = "UI/Header/CoinHeader";
	public const string UIHeaderCoopHeader = "UI/Header/CoopHeader";
	public const string UIHeaderGachaHeader = "UI/Header/GachaHeader";
	public const string UIHeaderGuildHeader = "UI/Header/GuildHeader";
	public const string UIHeaderHeader = "UI/Header/Header";
	public const string UIHeaderHomeHeader = "UI/Header/HomeHeader";
	public const string UIHeaderReviewHeader = "UI/Header/ReviewHeader";
	public const string UIHeaderShopHeader = "UI/Header/ShopHeader";
	public const string UIHeaderUnitDetailHeader = "UI/Header/UnitDetailHeader";
	public const string UIHeaderUnitHeader = "UI/Header/UnitHeader";
	public const string UIHeaderWorldHeader = "UI/Header/WorldHeader";
	/// <summary>
	/// UIHomeMain follows the joining rule, but the two Home entries after it do not.
	/// </summary>
	public const string UIHomeMain = "UI/Home/Main";
	/// <summary>
	/// The name leaves out the Home folder, so it reads as if the file sat directly in UI, while
	/// the value is UI/Home/StrengthTakeWindow. To locate the asset, go by the value, not the name.
	/// </summary>
	public const string UIStrengthTakeWindow = "UI/Home/StrengthTakeWindow";
	/// <summary>
	/// As on the line above, the name drops Home, and the value is UI/Home/ServiceWindow.
	/// </summary>
	public const string UIServiceWindow = "UI/Home/ServiceWindow";
	public const string UIItemButtonDrop = "UI/Item/ButtonDrop";
	public const string UIItemButtonItemIcon = "UI/Item/ButtonItemIcon";
	public const string UIItemButtonItemScore = "UI/Item/ButtonItemScore";
	/// <summary>
	/// The file name ends in DungeonResult, yet the value places it in UI/Item, not UI/Dungeon, so
	/// the folder in the value decides where the asset is.
	/// </summary>
	public const string UIItemButtonItemScoreDungeonResult = "UI/Item/ButtonItemScoreDungeonResult";
	public const string UIItemItemGetWindow = "UI/Item/ItemGetWindow";
	public const string UIMailButtonMail = "UI/Mail/ButtonMail";
	public const string UIMailMailDetail = "UI/Mail/MailDetail";
	public const string UIMailMailList = "UI/Mail/MailList";
	public const string UIMailMailSendWindow = "UI/Mail/MailSendWindow";
	public const string UIMenuMenuButton = "UI/Menu/MenuButton";
	public const string UIMenuMenuList = "UI/Menu/MenuList";
	public const string UIMenuOptionSettingMenu = "UI/Menu/OptionSettingMenu";
	public const string UIMenuOptionSettingMenuBattle = "UI/Menu/OptionSettingMenuBattle";
	public const string UINetworkNetworkInfo = "UI/Network/NetworkInfo";
	public const string UINetworkNwetworkNowLoad = "UI/Network/NwetworkNowLoad";
	/// <summary>
	/// The file name itself starts with UI, so the joined name repeats it: UI plus Network plus
	/// UINetworkDownload gives UINetworkUINetworkDownload.
	/// </summary>
	public const string UINetworkUINetworkDownload = "UI/Network/UINetworkDownload";
	public const string UIOrderButtonOrder = "UI/Order/ButtonOrder";
	public const string UIOrderOrderList = "UI/Order/OrderList";
	public const string UISkillSkillDetailNew = "UI/Skill/SkillDetailNew";
	public const string UITapTapEffect = "UI/Tap/TapEffect";
	public const string UITitleTitle = "UI/Title/Title";
	public const string UITitleTitleConfirm = "UI/Title/TitleConfirm";
	public const string UITownComposeConfirm = "UI/Town/ComposeConfirm";
	public const string UITownComposeItemButton = "UI/Town/ComposeItemButton";
	public const string UITownGoodsButton = "UI/Town/GoodsButton";
	public const string UITownItemConfirm = "UI/Town/ItemConfirm";
	public const string UITownItemDetail = "UI/Town/ItemDetail";
	public const string UITownShopButton = "UI/Town/ShopButton";
	public const string UITownTownList = "UI/Town/TownList";
	public const string UITownTownPage = "UI/Town/TownPage";
	public const string UITownTownTop = "UI/Town/TownTop";
	public const string UITutorialFirstAccess = "UI/Tutorial/FirstAccess";
	/// <summary>
	/// The file name starts with Tutorial, so Tutorial appears twice in the constant name, once
	/// from the folder and once from the file.
	/// </summary>
	public const string UITutorialTutorialFirstAccessButton = "UI/Tutorial/TutorialFirstAccessButton";
	public const string UITutorialTutorialName = "UI/Tutorial/TutorialName";
	public const string UIUnitUnitConfirm = "UI/Unit/UnitConfirm";
	public const string UIUnitUnitDetailNew = "UI/Unit/UnitDetailNew";
	public const string UIUnitUnitEquipPage = "UI/Unit/UnitEquipPage";
	public const string UIUnitUnitFrame = "UI/Unit/UnitFrame";
	public const string UIUnitUnitList = "UI/Unit/UnitList";
	public const string UIUnitUnitPage = "UI/Unit/UnitPage";
	public const string UIUnitUnitParty = "UI/Unit/UnitParty";
	public const string UIUnitUnitPartyEquip = "UI/Unit/UnitPartyEquip";
	public const string UIUnitUnitSellWindow = "UI/Unit/UnitSellWindow";
	public const string UIUnitUnitStatus = "UI/Unit/UnitStatus";
	public const string UIUnitUnitTop = "UI/Unit/UnitTop";
	public const string UIUserInfoButtonUserInfoChangeDegree = "UI/UserInfo/ButtonUserInfoChangeDegree";
	public const string UIUserInfoUserInfoChangeDegreeWindow = "UI/UserInfo/UserInfoChangeDegreeWindow";
	public const string UIUserInfoUserInfoChangeNameWindow = "UI/UserInfo/UserInfoChangeNameWindow";
	public const string UIUserInfoUserInfoDegreeDetail = "UI/UserInfo/UserInfoDegreeDetail";
	public const string UIUserInfoUserInfoPartsAchievement = "UI/UserInfo/UserInfoPartsAchievement";
	public const string UIUserInfoUserInfoWindow = "UI/UserInfo/UserInfoWindow";
	/// <summary>
	/// The Window group collects popups under UI/Window rather than under a feature folder. A
	/// feature's window, such as DungeonConfirm or GachaExtraWindow, can therefore live here
	/// instead of next to that feature's other assets in UI/Dungeon or UI/Gacha.
	/// </summary>
	public const string UIWindowAutoPartyAll = "UI/Window/AutoPartyAll";
	public const string UIWindowAutoPartyEquip = "UI/Window/AutoPartyEquip";
	public const string UIWindowBattleWarning = "UI/Window/BattleWarning";
	public const string UIWindowCodeWindow = "UI/Window/CodeWindow";
	public const string UIWindowConvertInfoWindow = "UI/Window/ConvertInfoWindow";
	public const string UIWindowConvertWindow = "UI/Window/ConvertWindow";
	public const string UIWindowDebugCodeWindow = "UI/Window/DebugCodeWindow";
	public const string UIWindowDebugWarningFit = "UI/Window/DebugWarningFit";
	public const string UIWindowDungeonConfirm = "UI/Window/DungeonConfirm";
	public const string UIWindowDungeonWarning = "UI/Window/DungeonWarning";
	public const string UIWindowFriendPointWindow = "UI/Window/FriendPointWindow";
	public const string UIWindowGachaExtraWindow = "UI/Window/GachaExtraWindow";
	public const string UIWindowLoginBonusPopWindow = "UI/Window/LoginBonusPopWindow";
	public const string UIWindowLoginBonusWindow = "UI/Window/LoginBonusWindow";
	/// <summary>
	/// LoginBonusWindowRow4 and LoginBonusWindowRow5 are files separate from LoginBonusWindow, and
	/// their names differ only by the Row suffix, which is part of the file name.
	/// </summary>
	public const string UIWindowLoginBonusWindowRow4 = "UI/Window/LoginBonusWindowRow4";
	public const string UIWindowLoginBonusWindowRow5 = "UI/Window/LoginBonusWindowRow5";
	public const string UIWindowMoviePopUpWindow = "UI/Window/MoviePopUpWindow";
	public const string UIWindowOrderDetailWindow = "UI/Window/OrderDetailWindow";
	public const string UIWindowRecoveryAp = "UI/Window/RecoveryAp";
	public const string UIWindowShopWindow = "UI/Window/ShopWindow";
	public const string UIWindowSortWindow = "UI/Window/SortWindow";
	/// <summary>
	/// The name and the value differ in word order: the constant says SortBookWindow, while the
	/// file is SortWindowBook. The value, not the name, gives the file to look for.
	/// </summary>
	public const string UIWindowSortBookWindow = "UI/Window/SortWindowBook";
	public const string UIWindowWarning = "UI/Window/Warning";
	public const string UIWindowWarningFit = "UI/Window/WarningFit";
	/// <summary>
	/// WarningFit and WarningFit2 are two separate files, and the 2 is part of the file name rather
	/// than an index into anything.
	/// </summary>
	public const string UIWindowWarningFit2 = "UI/Window/WarningFit2";
	public const string UIWindowWarningList = "UI/Window/WarningList";
	public const string UIWindowWarningTerms = "UI/Window/WarningTerms";
	public const string UIWorldButtonDungeon = "UI/World/ButtonDungeon";
	public const string UIWorldButtonDungeonReview = "UI/World/ButtonDungeonReview";
	public const string UIWorldButtonDungeonTower = "UI/World/ButtonDungeonTower";
	public const string UIWorldButtonEvent = "UI/World/ButtonEvent";
	public const string UIWorldButtonHelper = "UI/World/ButtonHelper";
	public const string UIWorldButtonStory = "UI/World/ButtonStory";
	public const string UIWorldButtonWorld = "UI/World/ButtonWorld";
	public const string UIWorldReviewList = "UI/World/ReviewList";
	public const string UIWorldTowerList = "UI/World/TowerList";
	public const string UIWorldWorldList = "UI/World/WorldList";
	public const string UIWorldWorldReleaseWindow = "UI/World/WorldReleaseWindow";
	/// <summary>
	/// This is the only path here with spaces in it. The spaces are dropped from the constant name
	/// but kept in the value, so the name alone does not spell the file name.
	/// </summary>
	public const string SettingsUniSaveDefaultSettings = "Settings/UniSave Default Settings";
	/// <summary>
	/// Settings and Prefabs come after the UI block, so the top-level folders are not in
	/// alphabetical order across the whole class, even though the UI entries inside it are.
	/// </summary>
	public const string PrefabsTransitionAnimation = "Prefabs/TransitionAnimation";
	public const string PrefabsTransitionPanel = "Prefabs/TransitionPanel";
	public const string PrefabsTrasitionAnimationFade = "Prefabs/TrasitionAnimationFade";
}
