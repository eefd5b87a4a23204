/*
 * An ArrayList of EnumEntry name/value pairs whose searches match entries by name, so GetValue can
 * turn a name into its integer. Elements are cast to EnumEntry and search keys to string, so other
 * types throw InvalidCastException.
 */
using System;
using System.Collections;


namespace CalteZa.Gde
{
    public class EnumList : ArrayList 
    {
        #region ArrayList overrides
        public override bool Contains(object item)
        {
            bool contained = false;
            // Checks every entry without stopping early, and names compare case-sensitively.
            foreach (EnumEntry entry in this)
            {
                if (entry.Name == (string)item)
                    contained = true;
            }

            return contained;
        }

        public override int IndexOf(object value, int startIndex, int count)
        {
            // Clamps the end to Count, so the two-argument overload can pass Count as the length
            // from any start. Example: Count 5, startIndex 2 and count 5 give endIndex 5.
            int endIndex = Math.Min(base.Count, startIndex + count);
            int found = -1;

            for (int index = startIndex; index < endIndex; index++)
            {
                if (((EnumEntry) this[index]).Name == (string) value)
                {
                    found = index ;
                    break;
                }
            }
            return found;
        }

        public override int IndexOf(object value, int startIndex)
        {
            return IndexOf(value, startIndex, base.Count);
        }

        public override int IndexOf(object value)
        {
            return IndexOf(value, 0);
        }

        public int GetValue(string name)
        {
            // Example: entries ("Low",0) and ("High",1) give GetValue("High") = 1. An unknown name
            // gives index -1, and the indexer then throws ArgumentOutOfRangeException.
            return (this[IndexOf(name)] as EnumEntry).Value;
        }

        #endregion
    }

    public class EnumEntry 
    {

        public EnumEntry()
        {
        }

        public EnumEntry(string name, int value)
        {
            this.name = name;
            this.value = value;
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private int value;
        public int Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }



}
