/*
 * The gate in front of ads and other paths that leave the game's own content. On iOS (or when the
 * caller asks for it everywhere) it shows one of its questions and lets the caller's action run only
 * once the answer given is the question's result; a wrong answer calls onFail. Either answer closes
 * it and calls onHide. Elsewhere the action runs at once.
 */
using System;
using System.Collections.Generic;

using elbeRo.Singleton;

using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    public class UIParentalGate : MonoBehaviourSingleton<UIParentalGate>
    {
        [SerializeField]
        private List<Question> questions = new List<Question>();
        [SerializeField]
        private UILabel questionLabel;

        private Question currentQuestion;
        private Action onHideAction;
        private Action onFailAction;
        private Action onSuccessAction;

        public void ShowIOS(string id, bool showOnAllPlatforms = false, Action onShow = null, Action onHide = null, Action onSuccess = null, Action onFail = null)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer && !showOnAllPlatforms)
            {
                onSuccess();
                return;
            }

            currentQuestion = questions[UnityEngine.Random.Range(0, questions.Count)];
            onHideAction = onHide;
            onFailAction = onFail;
            onSuccessAction = onSuccess;
            questionLabel.text = currentQuestion.question;
            cachedGameObject.SetActive(true);
            if (onShow != null)
                onShow();
        }

        public void Answer(string answer)
        {
            cachedGameObject.SetActive(false);
            if (onHideAction != null)
                onHideAction();
            Action action = answer == currentQuestion.result ? onSuccessAction : onFailAction;
            if (action != null)
                action();
        }
    }
}
