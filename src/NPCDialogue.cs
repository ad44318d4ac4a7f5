/*
 * Holds one NPC's serialized dialogue lines: a sentence set and an end set for each loop index 0
 * to 6, a pair used for indexes above 6, and a set for a finished quest. The getters map a loop
 * index to the matching array.
 */
using UnityEngine;

[System.Serializable]
public class NPCDialogue
{
    public string name;
    [TextArea(3,10)]
    public string[] sentencesLoop0;
    [TextArea(3,10)]
    public string[] sentencesLoopEnd0;
    [TextArea(3,10)]
    public string[] sentencesLoop1;
    [TextArea(3,10)]
    public string[] sentencesLoopEnd1;
    [TextArea(3,10)]
    public string[] sentencesLoop2;
    [TextArea(3,10)]
    public string[] sentencesLoopEnd2;
    [TextArea(3,10)]
    public string[] sentencesLoop3;
    [TextArea(3,10)]
    public string[] sentencesLoopEnd3;
    [TextArea(3,10)]
    public string[] sentencesLoop4;
    [TextArea(3,10)]
    public string[] sentencesLoopEnd4;
    [TextArea(3,10)]
    public string[] sentencesLoop5;
    [TextArea(3,10)]
    public string[] sentencesLoopEnd5;
    [TextArea(3,10)]
    public string[] sentencesLoop6;
    [TextArea(3,10)]
    public string[] sentencesLoopEnd6;
    [TextArea(3,10)]
    public string[] sentencesLoopOnlyBoss;
    [TextArea(3,10)]
    public string[] sentencesLoopEndOnlyBoss;
    [TextArea(3,10)]
    public string[] sentencesLoopFinishedQuest;

    public string[] getLoopSentence(int i)
    {
        // Defaults to loop 0, so a negative index returns sentencesLoop0.
        string[] sentencesLoop = sentencesLoop0;
        // Any index above 6 uses the boss-only lines.
        if(i > 6)
        {
            sentencesLoop = sentencesLoopOnlyBoss;
        }
        else
        {
            switch (i)
            {
            case 0:
                sentencesLoop = sentencesLoop0;
                break;
            case 1:
                sentencesLoop = sentencesLoop1;
                break;
            case 2:
                sentencesLoop = sentencesLoop2;
                break;
            case 3:
                sentencesLoop = sentencesLoop3;
                break;
            case 4:
                sentencesLoop = sentencesLoop4;
                break;
            case 5:
                sentencesLoop = sentencesLoop5;
                break;
            case 6:
                sentencesLoop = sentencesLoop6;
                break;
            }
        }
        return sentencesLoop;
    }
    public string[] getLoopSentenceEnd(int i)
    {
        string[] sentencesLoopEnd = sentencesLoopEnd0;
        // The switch below has no case above 6, so the boss-only end lines chosen here stay in
        // place; a negative index keeps sentencesLoopEnd0.
        if(i > 6)
        {
            sentencesLoopEnd = sentencesLoopEndOnlyBoss;
        }
        switch (i)
        {
        case 0:
            sentencesLoopEnd = sentencesLoopEnd0;
            break;
        case 1:
            sentencesLoopEnd = sentencesLoopEnd1;
            break;
        case 2:
            sentencesLoopEnd = sentencesLoopEnd2;
            break;
        case 3:
            sentencesLoopEnd = sentencesLoopEnd3;
            break;
        case 4:
            sentencesLoopEnd = sentencesLoopEnd4;
            break;
        case 5:
            sentencesLoopEnd = sentencesLoopEnd5;
            break;
        case 6:
            sentencesLoopEnd = sentencesLoopEnd6;
            break;
        }

        // An empty end set is swapped for a single "..." line, so a returned end set is never
        // empty.
        if(sentencesLoopEnd.Length == 0)
        {
            sentencesLoopEnd = new string[] {"..."};
        }
        return sentencesLoopEnd;
    }

    public string[] getSentencesLoopFinishedQuest()
    {
        return sentencesLoopFinishedQuest;
    }

}
