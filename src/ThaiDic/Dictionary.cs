/*
 * Holds one word and its meaning together with several integer index values, all as settable
 * properties.
 */
namespace ThaiDic
{
    public class Dictionary
    {
        public int indexcount { get; set; }
        public int IndexWord { get; set; }

        public int InternalIndex {get;set;}
        	
        public string Word { get; set; }
        	
        public string Meaning { get; set; }

        public int indexInternalCount { get; set; }
       
    }
}
