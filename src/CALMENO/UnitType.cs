namespace CALMENO
{
    // 유닛 종류 정의
    public enum UnitType
    {
        /// <summary>
        /// eNone is -1, then eHero 0 to eHeroFallen 9. eAll is 4, which is between the hero and
        /// monster kinds rather than at the end.
        /// </summary>
        eNone = -1,
        eHero, // 용사
        eHeroGeneral, // 일반 용사
        eHeroSpecial, // 특별 용사
        eMonster, // 몬스터
        eAll, // 통칭
        eMawang, // 마왕
        eMonGeneral, // 일반몬스터
        eMonGirl, // 몬스터걸
        /// <summary>
        /// eHeroLegend (8) and eHeroFallen (9) come after the monster kinds, so hero kinds do not
        /// form one contiguous range.
        /// </summary>
        eHeroLegend,
        eHeroFallen
    }
}
