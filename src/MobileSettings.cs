using System;
using Assets.Scripts.Enums.Mobile;

// Settings of the mobile app shared by the first scene and the games; the connection data is set by InitMobile at Awake.
public static class MobileSettings
{
    public static MobileSpecificSettings _MobileSpecificSettings = new MobileSpecificSettings();
    public static MobileConnectionData _MobileConnectionData = new MobileConnectionData();
    public static MobPostCreditUpdate _MobPostCreditUpdate = new MobPostCreditUpdate();

    public class MobileSpecificSettings
    {
        public bool videoAdAvailable;
        public bool videoAdOn;
        public bool videoAdWatched;
        public int videoAdCoins;
        public bool externalyAddedCoins;
        public float mainSceneRegisterTime;
        // Popups are not shown during the first seconds after a game scene registers.
        public float timeDiffForAutoReload = 5f;
    }

    public class MobileConnectionData
    {
        public string WebSocketUrl;
        public string CreditServiceUrl;
        public Guid UserGuid;
        public int PortalId;
        public int PlayerGroupId;
        public string APIKey;
    }

    public class MobPostCreditUpdate
    {
        public int Amount;
        public string CommandGuid;
        public CreditUpdateType CreditUpdateType;
    }
}
