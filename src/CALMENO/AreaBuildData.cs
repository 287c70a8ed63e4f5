using System.Collections.Generic;

namespace CALMENO
{
    [System.Serializable]
    public class AreaBuildData
    {
        public char cAreaID;
        public short sAreaIdxBefore;           //지역 순서(건설 전)
        public short sAreaIdxAfter;           //지역 순서(건설 후)
        public short sAreaIdxBuild;            //지역 건설에 필요한 인덱스
        /// <summary>
        /// Maps a short key to the room type placed there.
        /// </summary>
        public Dictionary<short, RoomKey> dictRoomType = new Dictionary<short, RoomKey>();
    }
}
