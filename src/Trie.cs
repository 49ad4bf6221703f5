/*
 * Stores words in a character trie and tells whether any stored word occurs anywhere inside a
 * text. InsertWord adds one path per word and counts the words ending at its last node. Match
 * walks the text from the root and, on a dead end, restarts one character after where that walk
 * began. Only nodes shallower than hasIndexDepth, which means just the root, index their children
 * by character in a dictionary; deeper nodes search childNodes in order.
 */
using UnityEngine;
using System.Collections.Generic;
public class Trie
{
    public class TrieNode
    {
        public int depth;
        public List<TrieNode>        childNodes;
        public char                  nodeChar;
        /// <summary>
        /// Maps a character to its child's index in childNodes; it exists only on nodes below
        /// hasIndexDepth.
        /// </summary>
        public Dictionary<char,int>  charIndexDictionary;
        /// <summary>
        /// Number of inserted words that end at this node; a value above zero marks a word end.
        /// </summary>
        public int                   count;

        public TrieNode(int depth)
        {
            childNodes = new List<TrieNode>();
            this.depth = depth;
            if (depth < hasIndexDepth && charIndexDictionary == null)
            {
                charIndexDictionary = new Dictionary<char, int>();
            }
        }
    }

    private TrieNode root = new TrieNode(0);


    private static int hasIndexDepth = 1;

    public bool Match(string word)
    {
        if (string.IsNullOrEmpty(word)) return false;
        TrieNode node = root;
        // The text position where the current walk from the root began.
        int start = 0;
        for (int i = 0; i < word.Length; i++)
        {
            // notMatched becomes true when a child for the character is found, so false means the
            // walk failed.
            bool notMatched = false;
            char tmp = word[i];
            if (node.charIndexDictionary != null)
            {
                if (node.charIndexDictionary.ContainsKey(tmp))
                {
                    int index = node.charIndexDictionary[tmp];
                    node = node.childNodes[index];
                    notMatched = true;
                }
                else
                {
                    node = root;
                }
            }
            else
            {
                foreach (TrieNode child in node.childNodes)
                {
                    if (child.nodeChar == tmp)
                    {
                        notMatched = true;
                        node = child;
                        break;
                    }
                }
                if (!notMatched) 
                {
                    node = root;
                }
            }
            // Any stored word ending here counts as a match, even if the text goes on. Example
            // with word "ab" and text "aab": the second 'a' fails, the walk restarts at index 1,
            // and 'b' then reaches the word.
            if (node.count > 0) return true; 
            // A mismatch starts the next walk from the root at the character after this walk's
            // first, so a word right after a partial match of another is found too.
            if (!notMatched)
            {
                i = start++;
            }
        }
        return false;

    }

    public void InsertWord(string word)
    {
        if (string.IsNullOrEmpty(word)) return;
        char[] chars = word.ToCharArray();
        TrieNode node = root;
        // Follows existing children and creates missing ones, so words that share a prefix share
        // nodes.
        for (int i=0;i < chars.Length;i++)
        {
            char tmp =  chars[i];
            if (node.charIndexDictionary != null)
            {
                if (node.charIndexDictionary.ContainsKey(tmp))
                {
                    int index = node.charIndexDictionary[tmp];
                    node = node.childNodes[index];
                }
                else
                {
                    TrieNode nodeNew = new TrieNode(node.depth+1);
                    nodeNew.nodeChar = tmp;
                    // The child's index is the list size before the add, which keeps the
                    // dictionary and childNodes in step.
                    int count=node.childNodes.Count;
                    node.childNodes.Add(nodeNew);
                    node.charIndexDictionary.Add(tmp,count);
                    node = nodeNew;
                }
            }
            else
            {
                bool find = false;
                foreach (TrieNode child in node.childNodes)
                {
                    if (child.nodeChar == tmp)
                    {
                        find = true;
                        node = child;
                        break;
                    }
                }
                if (!find) 
                {
                    TrieNode nodeNew = new TrieNode(node.depth + 1);
                    nodeNew.nodeChar = tmp;
                    node.childNodes.Add(nodeNew);
                    node = nodeNew;
                }
            }
        }
        // Inserting the same word twice gives count 2; null or empty words were already ignored
        // above.
        node.count++;
    }
}
