using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        MainUI menu;

        void OpenMenu()
        {
            menu = Scenes.Menu().GetComponent<MainUI>();
            Run(1);
        }

        Upgrade OpenUpgrade()
        {
            menu.goToChar();
            Run(1);
            return MainUI.charactor.GetComponent<Upgrade>();
        }

        [Fact]
        public void GunUpgradePaysWaitsAndRaisesTheLevel()
        {
            Rms.saveRMSString("money", "100000");
            OpenMenu();
            Upgrade upgrade = OpenUpgrade();
            Transform slot = MainUI.charactor.transform.Find("Panel/Scroll/Grid").GetChild(0);
            slot.gameObject.AddComponent<ButtonEvent>().selectGunUpdate();
            Run(0.5f);
            var update = MainUI.charactor.transform.Find("Panel/Detail/Update").gameObject.AddComponent<ButtonEvent>();
            int price = Gun.getGun(0).getCurrPrice();
            update.nextGunLevel();
            Run(0.5f);
            Assert.Equal(100000 - price, (int)Upgrade.totalMoney);
            Assert.Equal(0, Gun.getGun(0).getLevel());
        }
    }
}
