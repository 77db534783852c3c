/// <summary>
/// Every text the game shows, in Vietnamese (language 0) and English (language 1). The choice is
/// read back from the saved "language" key (0 Vietnamese, -1 English) before the first text is used.
/// </summary>
public class AllText
{
    /// <summary>
    /// Reads 0 for Vietnamese, and t gives English for any other value. Texts are chosen only while
    /// init runs, so setting this alone changes no text until init is called again.
    /// </summary>
    public static int language;

    /// <summary>
    /// Each text is filled in by init from the language at that moment. The static constructor runs
    /// init, so reading any field through AllText finds it set. Keep the leading or trailing spaces
    /// that some texts carry, as in deunlock or getMore, since text joined to them would lose its
    /// gap.
    /// </summary>
    public static string ads_complete, adsAsk, ANHETSAO, auto_complete, auto_require, bought, deunlock, DONUSEITEM, DONUSELUUDA, DONUSESHIELD;
    public static string getMore, gift, hoanthanh, internet, KHONGBOSOTSAO, KHONGDICHUYEN, KHONGMATMAU, KHONGSUDUNG, loginGameCenter, loginPlayGame;
    public static string money, receive, serviceAsk, shopInfo1, shopInfo2, shopInfo3, SONGSOT, starPoinUnlock, TIEUDIET, TIEUDIETBOSS;
    public static string TIMHIEUHANHTINH, TREN80, update, updateNow, upgradeHp, x2Money_complete, x2Time_comeplete;
    /// <summary>
    /// These arrays get their lengths from the entries listed in init. The exceptions are
    /// planetName and description, which are sized to 11.
    /// </summary>
    public static string[] b0, b1, b2, b3, b4, decription10, demo, itemInfo, planetLeve, planetName, tut1, tut2, tut3, unlockGunInfo;
    /// <summary>
    /// Holds one row per planet and one text per zone. description[p][lv] joins planetName[p] with
    /// planetLeve[lv], giving 11 rows of 5.
    /// </summary>
    public static string[][] description;

    /// <summary>
    /// Runs once, before the first use of any static member of AllText, so the saved language is
    /// read before any text is built.
    /// </summary>
    static AllText()
    {
        // The only test is == 0. A key that was never saved reads -1 from Rms.loadRMSInt and so
        // gives 1, English, as does any other saved number.
        language = Rms.loadRMSInt("language") == 0 ? 0 : 1;
        init();
    }

    /// <summary>
    /// Both texts are evaluated at the call and only the chosen one is stored, so a stored text
    /// does not follow a later change of language.
    /// </summary>
    private static string t(string vi, string en)
    {
        return language == 0 ? vi : en;
    }

    /// <summary>
    /// Rebuilds every text from the current language, so it can be called again after language
    /// changes. It makes new arrays rather than editing the old ones, so a caller holding an old
    /// array keeps the old texts.
    /// </summary>
    public static void init()
    {
        ads_complete = t("Đã tắt quảng cáo", "Ads removed");
        adsAsk = t("Xem video để nhận xu miễn phí?", "Watch a video for free coins?");
        ANHETSAO = t("Nhặt hết sao", "Collect every star");
        auto_complete = t("Đã mở bắn tự động", "Auto-fire unlocked");
        auto_require = t("Mua bắn tự động trong cửa hàng để dùng ở màn này", "Buy auto-fire in the shop to use it here");
        bought = t("Đã mua", "Bought");
        deunlock = t(" để mở khóa", " to unlock");
        DONUSEITEM = t("Không dùng vật phẩm", "Use no item");
        DONUSELUUDA = t("Không dùng lựu đạn", "Use no grenade");
        DONUSESHIELD = t("Không dùng khiên", "Use no shield");
        getMore = t("Cần thêm ", "Get ");
        gift = t("Quà", "Gift");
        hoanthanh = t("Hoàn thành ", "Complete ");
        internet = t("Không có kết nối mạng", "No internet connection");
        KHONGBOSOTSAO = t("Không bỏ sót sao", "Miss no star");
        KHONGDICHUYEN = t("Không di chuyển", "Do not move");
        KHONGMATMAU = t("Không mất máu", "Lose no HP");
        KHONGSUDUNG = t("Không dùng thuốc hồi máu", "Use no cure");
        loginGameCenter = t("Hãy đăng nhập Game Center", "Log in to Game Center");
        loginPlayGame = t("Hãy đăng nhập Play Games", "Log in to Play Games");
        money = t("xu", "coins");
        receive = t("Nhận", "Received");
        serviceAsk = t("Khởi động lại trò chơi để đăng nhập", "Restart the game to log in");
        shopInfo1 = t("Nhân đôi xu thưởng mỗi màn", "Double the coins of every level");
        shopInfo2 = t("Giảm một nửa thời gian nâng cấp", "Halve every upgrade time");
        shopInfo3 = t("Tắt quảng cáo", "Remove ads");
        SONGSOT = t("Sống sót đến khi tàu tới", "Survive until the ship comes");
        starPoinUnlock = t(" sao để mở khóa", " more stars to unlock");
        TIEUDIET = t("Tiêu diệt hết quái", "Kill every monster");
        TIEUDIETBOSS = t("Tiêu diệt trùm", "Kill the boss");
        TIMHIEUHANHTINH = t("Khám phá hành tinh", "Explore the planet");
        TREN80 = t("Giữ máu trên 70%", "Keep HP above 70%");
        update = t("Nâng cấp", "Upgrade");
        updateNow = t("Xong ngay: ", "Finish now: ");
        upgradeHp = t("Nâng cấp máu", "Upgrade HP");
        x2Money_complete = t("Đã mở nhân đôi xu", "Double coins unlocked");
        x2Time_comeplete = t("Đã mở giảm thời gian nâng cấp", "Faster upgrades unlocked");

        // Entries stay in the order written here, so an entry removed or moved changes the index
        // of every entry after it.
        b0 = new string[] {
            t("Tàu đang hạ cánh xuống hành tinh", "The ship is landing on the planet"),
            t("Chuẩn bị nhảy xuống", "Get ready to jump"),
            t("Bắt đầu nhiệm vụ", "The mission begins") };
        b1 = new string[] {
            t("Trùm cây xuất hiện", "The tree boss appears"),
            t("Tránh rễ cây dưới chân", "Keep clear of the roots"),
            t("Bắn vào tay trùm", "Shoot the boss's hands"),
            t("Trùm đang mệt, tấn công ngay", "The boss is tired: attack now"),
            t("Tránh đòn đập của trùm", "Dodge the boss's slam"),
            t("Trùm sắp gục", "The boss is about to fall") };
        b2 = new string[] {
            t("Trùm đá xuất hiện", "The rock boss appears"),
            t("Tránh đá lăn", "Dodge the rolling rocks"),
            t("Trùm lao tới, hãy né", "The boss charges: step aside"),
            t("Bắn khi trùm dừng lại", "Shoot when the boss stops"),
            t("Trùm bị choáng", "The boss is stunned") };
        b3 = new string[] {
            t("Trùm nhện xuất hiện", "The spider boss appears"),
            t("Tránh tơ nhện làm chậm", "Webs slow you down: avoid them"),
            t("Tránh đòn cắn của trùm", "Dodge the boss's bite") };
        b4 = new string[] {
            t("Trùm sét xuất hiện", "The lightning boss appears"),
            t("Tránh vòng sét", "Keep out of the lightning rings") };

        decription10 = new string[] { t("Sắp ra mắt", "Coming soon") };
        demo = new string[] {
            t("Năm 3020, loài người cạn kiệt tài nguyên", "In 3020 mankind has run out of resources"),
            t("Những con tàu bay tới các hành tinh xa", "Ships fly out to distant planets"),
            t("Nơi đó đầy quái vật", "Monsters live there"),
            t("Bạn là thợ săn hành tinh", "You are a planet hunter"),
            t("Hãy tiêu diệt quái vật", "Clear the monsters"),
            t("Và sống sót cho đến khi tàu quay lại", "And stay alive until the ship returns"),
            t("Chúc may mắn", "Good luck") };
        itemInfo = new string[] {
            t("Lựu đạn: kéo và thả để ném", "Grenade: drag and release to throw"),
            t("Thuốc: hồi máu", "Cure: restores HP"),
            t("Khiên: chặn mọi sát thương trong chốc lát", "Shield: blocks all damage for a while"),
            t("Bom thời gian: làm chậm thời gian", "Time bomb: slows time down"),
            t("Nam châm: hút xu ở gần", "Magnet: pulls in nearby coins") };
        // Must be set before the planet loop below, which sizes each description row by its length
        // and reads its entries.
        planetLeve = new string[] {
            t("Vùng 1", "Zone 1"), t("Vùng 2", "Zone 2"), t("Vùng 3", "Zone 3"), t("Vùng 4", "Zone 4"), t("Vùng 5", "Zone 5") };
        // Planet names are numbered from 1: planetName[0] is "Planet 1" in English.
        planetName = new string[11];
        description = new string[11][];
        // The loop follows planetName's length, so changing the 11 above changes both the names
        // and the description rows.
        for (int p = 0; p < planetName.Length; p++)
        {
            planetName[p] = t("Hành tinh ", "Planet ") + (p + 1);
            description[p] = new string[planetLeve.Length];
            for (int lv = 0; lv < planetLeve.Length; lv++)
            {
                // In English, p = 1 and lv = 2 give "Clear the monsters of Planet 2 Zone 3".
                description[p][lv] = t("Tiêu diệt quái ở ", "Clear the monsters of ") + planetName[p] + " " + planetLeve[lv];
            }
        }
        tut1 = new string[] {
            t("Kéo cần trái để di chuyển", "Drag the left stick to move"),
            t("Kéo cần phải để ngắm và bắn", "Drag the right stick to aim and shoot"),
            t("Đây là máu của bạn", "This is your HP"),
            t("Đây là xu nhặt được", "These are the coins you picked up"),
            t("Chạm để đổi súng", "Tap to switch weapons"),
            t("Kéo lựu đạn để ném", "Drag the grenade to throw it"),
            t("Dùng thuốc để hồi máu", "Use the cure to restore HP"),
            t("Dùng khiên để chặn sát thương", "Use the shield to block damage"),
            t("Nguy hiểm, hãy bật khiên", "Danger: raise the shield"),
            t("Tàu đang quay lại, hãy lên tàu", "The ship is back: climb aboard"),
            t("Nhiệm vụ hoàn thành", "Mission complete"),
            t("Chạm Home để về trang chủ", "Tap Home to go back to the menu") };
        tut2 = new string[] {
            t("Đây là hành tinh của bạn", "This is your planet"),
            t("Chạm mũi tên để chọn vùng", "Tap the arrow to pick a zone"),
            t("Mỗi vùng có thông tin riêng", "Each zone has its own info"),
            t("Chọn độ khó", "Pick the difficulty"),
            t("Hoàn thành nhiệm vụ để nhận sao", "Complete missions to earn stars"),
            t("Chọn một khẩu súng", "Select a gun"),
            t("Chạm Nâng cấp", "Tap Upgrade"),
            t("Chạm lần nữa để xong ngay", "Tap again to finish at once"),
            t("Xem vật phẩm", "Look at the items"),
            t("Chạm Quay lại", "Tap Back"),
            t("Chạm Nâng cấp để mạnh hơn", "Tap Upgrade to grow stronger"),
            t("Quay lại màn hình chính", "Go back to the main screen") };
        tut3 = new string[] { t("Chạm Chơi để bắt đầu", "Tap Play to start") };
        unlockGunInfo = new string[] {
            t("Thắng vùng 3 của hành tinh 1 để mở", "Win zone 3 of planet 1 to unlock"),
            t("Hạ trùm hành tinh 2 để mở", "Beat the boss of planet 2 to unlock"),
            t("Hạ trùm hành tinh 3 để mở", "Beat the boss of planet 3 to unlock"),
            t("Hoàn thành vùng 2 hành tinh 5 để mở", "Complete zone 2 of planet 5 to unlock"),
            t("Hoàn thành vùng 2 hành tinh 7 để mở", "Complete zone 2 of planet 7 to unlock") };
    }
}
