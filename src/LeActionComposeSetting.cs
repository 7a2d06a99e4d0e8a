/*
 * Defines a script action that registers a combination recipe: a list of value pairs as
 * ingredients and one pair as the result. OnAction turns each pair's two String values into a
 * MaterialObject, wraps the ingredients in a Recipe, and passes recipe and result to
 * LeCompoundInfomationSaveHelper. From binary data the maker reads an Int32 count, that many pairs
 * and then the result pair, which is the order _Save writes. From script text each inner line
 * becomes an ingredient pair unless its first token is the result keyword.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;


public class LeActionComposeSetting : LeAction
{
    /// <summary>
    /// Ingredient pairs in script order; each becomes the MaterialObject at the same index when the
    /// action runs.
    /// </summary>
    private LeValuePair[] recipePairList;
    private LeValuePair resultPair;

    /// <summary>
    /// Two values that are always saved and read back-to-back, value1 first and then value2.
    /// </summary>
    private class LeValuePair
    {
        public LeValue value1;
        public LeValue value2;

        public LeValuePair(LeValue value1, LeValue value2)
        {
            this.value1 = value1;
            this.value2 = value2;
        }
        public LeValuePair(BinaryReader reader)
        {
            value1 = new LeValue(reader);
            value2 = new LeValue(reader);
        }
        public void Save(BinaryWriter writer)
        {
            value1.Save(writer);
            value2.Save(writer);
        }
    }

    // 입력한 key와 tag의 짝으로 조합 정보를 구성.


    private static string actionName = "조합설정";

    #region accessor
    protected override string ActionName
    {
        get { return actionName; }
    }
    #endregion
    public override ActionState OnAction()
    {
        // Example: three ingredient lines give a length-3 array, so three MaterialObjects are
        // built, one per pair, before the Recipe is made.
        int recipePairlength = recipePairList.Length;
        MaterialObject[] materialInfo = new MaterialObject[ recipePairlength ];


        for (int i = 0; i < recipePairlength; ++i)
        {
            materialInfo[i] = new MaterialObject(recipePairList[i].value1.String, recipePairList[i].value2.String);
        }

        Recipe recipe = new Recipe(materialInfo);

        MaterialObject resultObj = new MaterialObject(resultPair.value1.String, resultPair.value2.String);

        // A new Recipe and result object are built and added each time this action runs.
        LeCompoundInfomationSaveHelper.Instance.AddCompound(recipe, resultObj);

        return ActionState.End;
    }



    protected override void _Save(BinaryWriter writer)
    {
        int recipePairLength = recipePairList.Length;


        writer.Write(recipePairLength);
        foreach (LeValuePair pair in recipePairList)
        {
            pair.Save(writer);
        }

        resultPair.Save(writer);
    }


    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine();
        return builder.ToString();
    }

    public static void AddMaker()
    {
        LeAction.makerDict.Add(actionName, new ActionMaker());
    }


    #region Maker

    private class ActionMaker : LeAction.LeActionMaker
    {
        public override LeAction MakeFromFile(System.IO.BinaryReader reader)
        {
            LeActionComposeSetting composeSetting = new LeActionComposeSetting();

            int length = reader.ReadInt32();
            composeSetting.recipePairList = new LeValuePair[length];
            for (int i = 0; i < length; ++i)
            {
                composeSetting.recipePairList[i] = new LeValuePair(reader);
            }

            composeSetting.resultPair = new LeValuePair(reader);
            return composeSetting;
        }

        /// <summary>
        /// A line that starts with the result keyword supplies the result from its next two tokens.
        /// Any other line becomes an ingredient pair. A second result line replaces the first, and
        /// a line with too few tokens throws on indexing.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionComposeSetting actionComposeSetting = new LeActionComposeSetting();

            List<LeValuePair> pairList = new List<LeValuePair>();

            foreach (ArgumentStruct arg in actionStruct.innerArgList)
            {
                if (arg.tokens != null && arg.tokens.Count > 0)
                {
                    string clueName = arg.tokens[0];

                    if (clueName == "결과")
                    {
                        LeValue clueTag1 = new LeValue(arg.tokens[1]);
                        LeValue clueTag2 = new LeValue(arg.tokens[2]);
                        actionComposeSetting.resultPair = new LeValuePair(clueTag1, clueTag2);
                    }
                    else
                    {
                        // On this path the first token is itself the ingredient's first value, not
                        // a keyword.
                        LeValue clueTag1 = new LeValue(clueName);
                        LeValue clueTag2 = new LeValue(arg.tokens[1]);
                        LeValuePair pair = new LeValuePair(clueTag1, clueTag2);
                        pairList.Add(pair);
                    }
                }
            }
            // A "결과" line is required, since OnAction and _Save both use the result pair.
            if (actionComposeSetting.resultPair == null)
            {
                throw new LeParseError("결과가 없습니다.");
            }
            // With no ingredient lines the array is empty, so OnAction builds a Recipe with no
            // materials.
            actionComposeSetting.recipePairList = pairList.ToArray();
            return actionComposeSetting;
        }
    }
    #endregion


}
