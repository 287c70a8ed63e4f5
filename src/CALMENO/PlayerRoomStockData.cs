using CodeStage.AntiCheat.ObscuredTypes;
namespace CALMENO
{
    [System.Serializable]
    public class PlayerRoomStockData
    {
        public bool bUnlock = false;
        public int nStockMax = 0;     //저장 가능 개수
        public int nStockNow = 0;     //현재 저장된 개수
        public int nRoomTypeLevel = 0;     //저장된 방의 티어

    }
}
