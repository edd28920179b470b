/*
 * Holds what one hole shows in a round: a character plus the round's MoleInfo ID. The special
 * mole's default-constructed entry keeps ID 0 and an empty Char.
 */
using MiniJson;
using System;

    public class MoleItemInfo
    {
        private int id_;
        private string char_ = string.Empty;

        public MoleItemInfo()
        {
        }

        public void Init(string word, MoleInfo info)
        {
            id_ = info.ID;
            char_ = word;
        }

        public int ID
        {
            get { return id_; }
            set { id_ = value; }
        }

        public string Char
        {
            get { return char_; }
            set { char_ = value; }
        }
    }
