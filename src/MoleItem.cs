/*
 * View of one mole hole: it shows a character, or a blank special-atlas sprite for the special
 * mole, and exposes its AnimatorHelper so MoleItemCtrler can drive the rise, hit and fall
 * animations. UpdateItem must run before IsSpeicalMole is set, because UpdateItem resets the
 * atlas, the label and the flag to the normal look.
 */
using System;
using UnityEngine;

    public class MoleItem : MonoBehaviour
    {
        private int index_;
        private UIEventListener.VoidDelegate clickfunc_;
        public UIEventListener.VoidDelegate readyUpFunc;

        public UIAtlas normalItemAtlas;
        public UIAtlas specialItemAtlas;

        public UISprite moleSprite;
        public UILabel lbWord;
        public GameObject obj;
        public UISprite equipment;

        private Animator animator_;
        private MoleItemInfo info_;
        private AnimatorHelper aniHelepr_;

        private bool isSpeicalMole_;

        public UIEventListener.VoidDelegate Clickfunc
        {
            get { return clickfunc_; }
            set
            {
                // Assignments are ignored once UpdateItem has given the item info, so the handler
                // can only be wired up before the first round, as MoleItemCtrler does in Awake.
                if (info_ != null) return;
                clickfunc_ = value;
            }
        }


        void Awake()
        {
            animator_ = obj.GetComponent<Animator>();
            aniHelepr_ = obj.GetComponent<AnimatorHelper>();
            // Plays this mole's animations at twice the Animator's normal rate.
            animator_.speed = 2;
        }

        public void Init(int index)
        {
            index_ = index;
        }

        public void UpdateItem(MoleItemInfo info)
        {
            moleSprite.atlas  = normalItemAtlas;
            lbWord.gameObject.SetActive(true);
            info_ = info;
            this.lbWord.text = info.Char;
            equipment.spriteName = MoleFactory.GetInstance().GetRandomEquipmentType();
            isSpeicalMole_ = false;
        }

        public MoleItemInfo GetItemInfo()
        {
            return info_;
        }

        public AnimatorHelper GetAniHelper()
        {
            return aniHelepr_;
        }

        public bool IsSpeicalMole
        {
            get { return isSpeicalMole_; }
            set
            {
                isSpeicalMole_ = value;
                // Only true changes the look; the return to normal happens in UpdateItem.
                if (value)
                {
                    InitSpecialItem();
                }
            }
        }

        private void InitSpecialItem()
        {
            moleSprite.atlas = specialItemAtlas;
            lbWord.text = string.Empty;
            lbWord.gameObject.SetActive(false);
        }
    }
