/*
 * Keeps the ordered list of enemies waiting for a swipe, as pairs of ID and touch type, and judges
 * input against the head only. Entries are added, retyped and removed by ID. MinionsController
 * also reads and edits the list directly through sequenceList.
 */
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;

public class SequenceListController : MonoBehaviour
{
    private List<SeqData> _seqList = new List<SeqData>();
    
    private void Start()
    {
        _seqList = new List<SeqData>();
    }

    #region public methods
    public void RegisterItemDetection(int id, eTouchType ttype)
    {
        _seqList.Add(new SeqData(id, ttype));
    }

    public void UpdateItemDetection(eTouchType type, int id)
    {
        // Unknown IDs are ignored.
        int index = GetSeqIndexByID(id);
        if (index != -1)
            _seqList[index].type = type;
    }

    public void UnregisterItemDetection(int id)
    {
        // Removes only the first entry with that ID.
        for (int i = 0; i < _seqList.Count; i++)
        {
            if (_seqList[i].ID == id)
            {
                _seqList.RemoveAt(i);
                break;
            }
        }
    }

    public int GetSeqIndexByID(int id)
    {
        for (int i = 0; i < _seqList.Count; i++)
            if (_seqList[i].ID == id)
                return i;
        return -1;
    }
    #endregion

    #region ISequenceCallback implementation
    public eInputResult CheckInput(eTouchType inputtype, bool forceCorrect)
    {
        // Forced input counts as correct even when the list is empty.
        if (forceCorrect)
            return eInputResult.CORRECT;
        if (_seqList.Count > 0)
        {
            if (_seqList[0].type == inputtype)
                return eInputResult.CORRECT;
            return eInputResult.WRONG;
        }
        // An empty list gives INVALID.
        return eInputResult.INVALID;
    }
    #endregion

    #region getter / setters
    /// <summary>
    /// Returns the live list, not a copy, so callers' Clear and RemoveAt change the sequence
    /// itself.
    /// </summary>
    public List<SeqData> sequenceList
    {
        get
        {
            return _seqList;
        }
    }
    #endregion

}

public class SeqData
{
    public int ID;
    public eTouchType type;

    public SeqData(int id, eTouchType type)
    {
        this.ID = id;
        this.type = type;
    }
}
