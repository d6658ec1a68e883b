/*
 * Serializable pair of strings, question and result, with no behaviour.
 */
using System;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    [Serializable]
    public class Question
    {
        #region Variables
        public string question;
        public string result;
        #endregion
    }
}
