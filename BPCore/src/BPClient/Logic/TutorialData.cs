/*
 * Holds one tutorial step read from a PList: the stage it belongs to, the check, end and repeat
 * types, and the next step's id. It also holds display settings such as the arrow position,
 * direction and sprite, the text panel position, the character sprite, the touch-lock time and a
 * description string id. LoadFromPlist is the only code that fills the fields. Blank strings are
 * stored as null.
 */
using PelbeLor.Library;

namespace BPClient.Logic
{
    public class TutorialData
    {
        public int StageNum;
        public Tutorial.CheckType CheckType;
        public Tutorial.ObjectType ObjectType;
        public string OverObjectName;
        public int NextTutorialID;
        public Tutorial.EndType EndType;
        public string AnimationPrefabName;
        public int BlockArrowPosition;
        public Tutorial.ArrowDirection ArrowDirection;
        public int TextPanelPos;
        public Tutorial.CharacterSpriteType CharacterSpriteType;
        public int ArrowSpriteID;
        public bool SkipEnable;
        public Tutorial.RepeatType RepeatType;
        public float DisableTouchTime;
        public string DescriptionID;

        public TutorialData()
        {
        }

        /// <summary>
        /// Every key must exist with the exact boxed type its cast expects. Unboxing needs an exact
        /// match, so a DisableTouchTime stored as an integer throws instead of converting. Only a
        /// stored 1 makes SkipEnable true, unlike the nonzero rule in StageMapData.
        /// </summary>
        public static TutorialData LoadFromPlist(BPCore.Data.PList plist)
        {
            TutorialData data = new TutorialData()
            {
                StageNum = (int)plist["StageNum"],
                CheckType = (Tutorial.CheckType)(int)plist["CheckType"],
                ObjectType = (Tutorial.ObjectType)(int)plist["ObjectType"],
                OverObjectName = stringCheck((string)plist["OverObjectName"]),
                BlockArrowPosition = (int)plist["BlockArrowPosition"],
                NextTutorialID = (int)plist["NextTutorialID"],
                EndType = (Tutorial.EndType)(int)plist["EndType"],
                AnimationPrefabName = stringCheck((string)plist["AnimationPrefabName"]),
                ArrowDirection = (Tutorial.ArrowDirection)(int)plist["ArrowDirection"],
                ArrowSpriteID = (int)plist["ArrowSpriteID"],
                TextPanelPos = (int)plist["TextPanelPos"],
                CharacterSpriteType = (Tutorial.CharacterSpriteType)(int)plist["CharacterSpriteType"],
                RepeatType = (Tutorial.RepeatType)(int)plist["RepeatType"],
                SkipEnable = ((int)plist["SkipEnable"] == 1) ? true : false,
                DisableTouchTime = (float)plist["DisableTouchTime"],
                DescriptionID = stringCheck((string)plist["DescriptionID"])
            };
            return data;
        }

        /// <summary>
        /// Turns both null and "" into null, so a single null check covers an absent or blank
        /// value.
        /// </summary>
        private static string stringCheck(string str)
        {
            if (str == null || str.Equals(string.Empty))
            {
                return null;
            }
            return str;
        }
    }
}
