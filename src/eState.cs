/*
 * Numbers the update states from STATE_NULL (0) to ENDFWU (16), covering dongle, headset and STM
 * version checks, updates and resets; NUM_STATES (17) equals the count of members before it.
 */
namespace KrakenV3ProCFU
{
    public enum eState
    {
        STATE_NULL = 0,
        CheckDongleFWVer = 1,
        CheckHeadsetFWVer = 2,
        DongleWaitBL = 3,
        HeadsetWaitBL = 4,
        DongleUPDATE = 5,
        DongleRESET = 6,
        HeadsetUPDATE = 7,
        DonglePair = 8,
        BeforeDongleRemove = 9,
        DongleRemove = 10,
        HeasetRESET = 11,
        CHECKSTMFWVer = 12,
        CHECKSTMVERAfter = 13,
        STMEnterFWUMode = 14,
        STMFWUPDATEING = 15,
        ENDFWU = 16,
        NUM_STATES = 17
    }
}
