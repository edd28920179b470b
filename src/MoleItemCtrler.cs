/*
 * Runs the mole board round by round from a queue of pending rounds. AddTask fills the queue, and
 * addTaskfunc refills it when it runs dry. Progress dequeues a round and raises its moles. A timer
 * then lowers them through PlayDown unless the player hits one first in OnItemClicked. Both
 * endings call Progress again, and bAI_ together with clickedCount_ makes sure only the ending
 * that actually happened starts the next round.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


    public class MoleItemCtrler : MonoBehaviour
    {
        public delegate void FuncDelegate(GameObject go, MoleInfo moleInfo);
        /// <summary>
        /// Called when the queue is empty. Returning true makes Progress read the queue again;
        /// returning false ends the chain of rounds.
        /// </summary>
        public delegate bool AddDelegate(GameObject go);

        public MoleHammer hammer;
        public GameObject preItem;
        public UITable uiTable;
        /// <summary>
        /// Auto-drop delay in hundredths of a second: AutoDownCmd waits time / 100, so a value of
        /// 300 gives 3 seconds.
        /// </summary>
        public float time;
        public AddDelegate addTaskfunc;

        public FuncDelegate clickedFunc;
        public FuncDelegate readyUpFunc;
        public FuncDelegate readyDownFunc;

        private MoleInfo curMoleInfo_;
        private Queue<KeyValuePair<MoleInfo, Dictionary<int, MoleItemInfo>>> queue_ = new Queue<KeyValuePair<MoleInfo, Dictionary<int, MoleItemInfo>>>();
        private Dictionary<int, MoleItem> itemDict_ = new Dictionary<int, MoleItem>();
        /// <summary>
        /// Holes in use this round. It starts as all nine holes, then Progress rebuilds it from the
        /// round's keys.
        /// </summary>
        private Dictionary<int, MoleItem> curItemDict_ = new Dictionary<int, MoleItem>();
        private MoleItem curItem;
        /// <summary>
        /// Generation counter: every hit or resume bumps it, so an AutoDownCmd started with an
        /// older value does nothing.
        /// </summary>
        private int clickedCount_;
        private bool bStop_;
        /// <summary>
        /// Counts rounds that have finished rising; IsStop restarts the timer only once at least
        /// one round has.
        /// </summary>
        private int downCount_;
        /// <summary>
        /// A hit on a normal mole clears this and Progress sets it again, so a round takes one
        /// normal hit, and PlayDown is blocked in the meantime.
        /// </summary>
        private bool bCanClicked_ = true;
        /// <summary>
        /// True while the round is ending by auto-drop, false after a hit; Progress ignores calls
        /// whose argument disagrees.
        /// </summary>
        private bool bAI_ = true;

        private static int MAX_ITEM_NUMS = 9;
        /// <summary>
        /// Percent chance per round of adding a special mole: Progress rolls 1 to 100 and adds one
        /// when the roll is 5 or less.
        /// </summary>
        private int speicalMoleCount_ = 5;

        void Awake()
        {
            preItem.SetActive(true);
            for (int i = 0; i < MAX_ITEM_NUMS; i++)
            {
                GameObject go = NGUITools.AddChild(uiTable.gameObject, preItem);
                go.name = go.name + i;
                MoleItem item = go.GetComponent<MoleItem>();
                item.Clickfunc = OnItemClicked;
                itemDict_[i] = item;
                curItemDict_[i] = item;
            }
            preItem.SetActive(false);
            uiTable.repositionNow = true;
        }

        public bool IsStop
        {
            set
            {
                bStop_ = value;
                // Resuming bumps clickedCount_, which cancels any timer started before the pause,
                // and then starts a fresh full delay.
                if (!bStop_)
                {
                    if (downCount_ != 0)
                    {
                        clickedCount_++;
                        StartCoroutine(AutoDownCmd(clickedCount_));
                    }
                }
            }
            get
            {
                return bStop_;
            }
        }

        public int GetTaskCount()
        {
            return queue_.Count;
        }


        public void AddTask(MoleInfo info, Dictionary<int, MoleItemInfo> dict)
        {
            queue_.Enqueue(new KeyValuePair<MoleInfo, Dictionary<int, MoleItemInfo>>(info, dict));
        }

        /// <summary>
        /// Handles a hit on a mole that was already going down: hammer and callback, then laugh,
        /// then fade out, and then Progress(false) for a normal mole.
        /// </summary>
        public void ClickedAtMoleFadeOut(string stateName)
        {

            MoleItem hitItem = curItem;
            hammer.Play(curItem.transform.localPosition);
            if (clickedFunc != null)
            {
                clickedFunc(curItem.gameObject, curMoleInfo_);
            }
            Debug.Log("stateName  ] " + stateName);
            curItem.GetAniHelper().PlayAniBlock(180, new[] { stateName }, new[] { "MoleLaugh" }, "intNull", 1, (cmd, aniInfo) =>
            {
                    hitItem.GetAniHelper().PlayAniBlock(30, new[] { "MoleDownWait" }, new[] { "MoleFadeOut" }, "intState", 2, (cmd2, aniInfo2) =>
                    {
                        if (!hitItem.IsSpeicalMole)
                        {
                            Progress(false);
                        }
                    });
                });

        }

        public void OnItemClicked(GameObject obj)
        {
            if (!bCanClicked_)
            {
                return;
            }
             curItem = NGUITools.FindInParents<MoleItem>(obj);
            AnimatorStateInfo animationInfo = curItem.GetAniHelper().GetAnimator().GetCurrentAnimatorStateInfo(0);
            // A falling mole counts as hit only in the first half of MoleFadeOut, where the
            // normalized time is below 0.5; later clicks are ignored.
            if (animationInfo.IsName("MoleFadeOut"))
            {
				if ( animationInfo.normalizedTime < 0.5f)
				{
					clickedCount_++;
					// A special mole leaves clicks open, so a normal mole can still be hit this
					// round.
					if (!curItem.IsSpeicalMole)
					{
						bCanClicked_ = false;
					}
					// Hands the round's ending to the click path, so a late Progress(true) from
					// the auto-drop is ignored.
					bAI_ = false;
					ClickedAtMoleFadeOut("MoleFadeOut");
				}
                return;
            }
            if (animationInfo.IsName("MoleDownWait"))
            {
                clickedCount_++;
                if (!curItem.IsSpeicalMole) 
                {
                    bCanClicked_ = false;
                }
                bAI_ = false;
                ClickedAtMoleFadeOut("MoleFadeOut");
                return;
            }
            // Only a fully risen mole, in Null or Null2, takes the full hit path; any other state,
            // such as rising, ignores the click.
            if (animationInfo.IsName("Null") || animationInfo.IsName("Null2"))
            {

            }
            else
            {
                return;
            }

            clickedCount_++;
            if (!curItem.IsSpeicalMole)
            {
                bCanClicked_ = false;
            }
            bAI_ = false;

            hammer.Play(curItem.transform.localPosition);

            if (clickedFunc != null)
            {
                clickedFunc(curItem.gameObject, curMoleInfo_);
            }
            // A normal hit sends every other mole of the round down; a special hit leaves them up.
            if (!curItem.IsSpeicalMole)
            {
                foreach (var item in curItemDict_.Values)
                {
                    if (curItem != item)
                    {
                        item.GetAniHelper().PlayAniBlock(30, new[] { "Null", "Null2" }, new[] { "MoleDownWait" }, "intNull", 3, null);
                    }
                }
            }



            MoleItem hitItem = curItem;
            curItem.GetAniHelper().PlayAniWait("intNull", 1, (cmd, aniInfo) =>
            {
                    if (readyDownFunc != null)
                    {
                        readyDownFunc(hitItem.gameObject, curMoleInfo_);
                    }
                    if (!hitItem.IsSpeicalMole)
                    {
                        foreach (var item in curItemDict_.Values)
                        {
                            if (hitItem != item)
                            {
                                item.GetAniHelper().PlayAniBlock(30, new[] { "MoleDownWait" }, new[] { "MoleFadeOut" }, "intState", 2, null);
                            }
                        }
                    }
                    // Only this fade-out callback starts the next round, and only for a normal
                    // mole. After a special hit, the round therefore waits for a normal hit,
                    // because the clickedCount_ bump has already cancelled its timer.
                    hitItem.GetAniHelper().PlayAniBlock(30, new[] { "MoleDownWait" }, new[] { "MoleFadeOut" }, "intState", 2, (cmd2, aniInfo2) =>
                    {
                        if (!hitItem.IsSpeicalMole)
                        {
                            Progress(false);
                        }
                    });
            });
        }

        public void PlayDown()
        {

            if (!bCanClicked_)
            {
                return;
            }
            bAI_ = true;
            // All the callbacks share this through the closure, so DownAction runs once, for the
            // first mole to finish, not once per mole.
            bool bRunOnce = true;
            foreach (var item in curItemDict_.Values)
            {
                item.GetAniHelper().PlayAniBlock(30, new[] { "Null", "Null2" }, new[] { "MoleDownWait", "MoleFadeOut" }, "intNull", 3, (cmd, aniInfo) =>
                {
                    if (bRunOnce)
                    {
                        bRunOnce = false;
                        DownAction();
                    }
                });
            }
        }

        private void DownAction()
        {
            bool bProgress = true;
            if (readyDownFunc != null)
            {
                readyDownFunc(gameObject, curMoleInfo_);
            }

            foreach (MoleItem item in curItemDict_.Values)
            {
                item.GetAniHelper().PlayAniBlock(30, new[] { "MoleDownWait" }, new[] { "MoleFadeOut" }, "intState", 2, (cmd2, aniInfo2) =>
                    {
                        if (bProgress)
                        {
                            bProgress = false;
                            Progress(true);
                        }
                });
            }
        }

        private IEnumerator<WaitForSeconds> AutoDownCmd(int clickedCount)
        {
            yield return new WaitForSeconds(time / 100.0f);
            // Lowers the moles only if nothing has bumped clickedCount_ since the timer started
            // and the game isn't paused. For example, a timer started at 4 is cancelled by a hit
            // that makes the count 5.
            if (clickedCount_ == clickedCount && !bStop_)
            {
                this.PlayDown();
            }
        }

        public void Progress(bool bAi)
        {
            Debug.Log(bAi.ToString() + "KD" + bAI_.ToString());
            // Stale endings are dropped here: after a hit bAI_ is false, so Progress(true) from an
            // auto-drop chain returns at this point.
            if (bAi != bAI_)
            {
                return;
            }

            // With no rounds left, addTaskfunc may refill the queue; if it returns true, the call
            // repeats with the new round.
            if (queue_.Count == 0 && addTaskfunc != null)
            {
                if (addTaskfunc(gameObject))
                {
                    Progress(bAi);
                }
                return;
            }
            KeyValuePair<MoleInfo, Dictionary<int, MoleItemInfo>> pair = queue_.Dequeue();
            curMoleInfo_ = pair.Key;
            Dictionary<int, MoleItemInfo> dict = pair.Value;
            curItemDict_.Clear();
            if (readyUpFunc != null)
            {
                readyUpFunc(gameObject, curMoleInfo_);
            }
            bCanClicked_ = true;

            bool bRunOnce = true;

            System.Random r = new System.Random((int)DateTime.Now.Ticks);
            int rd = r.Next(1, 101);
            int moleIndex = -1;
            // Adds a special mole only when the round leaves a hole free. It picks a random unused
            // index and adds a blank entry to the caller's dictionary; for example, a round using
            // holes 0 to 5 picks among 6, 7 and 8.
            if(rd <= speicalMoleCount_ && dict.Count < itemDict_.Count)
            {
                List<int> indexList = new List<int>();
                foreach (var key in itemDict_.Keys)
                {
                    if (!dict.ContainsKey(key))
                    {
                        indexList.Add(key);
                    }
                }
                moleIndex = indexList[r.Next(0, indexList.Count)];
                dict.Add(moleIndex, new MoleItemInfo());
            }

            for (int i = 0; i < itemDict_.Count; i++)
            {
                if (dict.ContainsKey(i))
                {
                    curItemDict_[i] = itemDict_[i];
                    curItemDict_[i].UpdateItem(dict[i]);
                    if (i == moleIndex)
                    {
                        curItemDict_[i].IsSpeicalMole = true;
                    }
                    curItemDict_[i].GetAniHelper().PlayAniBlock(30, new[] { "MoleUpWait" }, new[] { "MoleFadeIn" }, "intState", 1, (cmd, aniInfo) =>
                    {
                        // The first mole to finish rising counts the round in downCount_ and
                        // starts UpAction once for the whole round.
                        if (bRunOnce)
                        {
                            bRunOnce = false;
                            curItem = null;
                            bAi = true;
                            ++downCount_;
                            UpAction();
                        }
                    });
                }
            }
        }

        private void UpAction()
        {
            int order = 0;
            bool bOk = true;
            foreach (var item in curItemDict_.Values)
            {
                order++;
                // Alternates intFadeIn between 2 and 1 across the round's moles, first 2, then 1,
                // and so on. The first mole to settle in Null or Null2 starts the auto-drop timer
                // with the current clickedCount_.
                item.GetAniHelper().PlayAniBlock(30, new[] { "MoleFadeIn" }, new[] { "Null", "Null2" }, "intFadeIn", order % 2 + 1, (cmd, aniInfo) =>
                    {
                    if (bOk)
                    {
                        bOk = false;
                        StartCoroutine(AutoDownCmd(clickedCount_));

                    }

                });
            }
        }
    }
