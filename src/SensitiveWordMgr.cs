/*
 * Builds a trie from a stream holding one word per line, trimming each line, and then closes the
 * stream. Init must run before ContainsSensitiveWord, which asks the trie whether the sentence
 * matches.
 */
using System;
using System.IO;

public class SensitiveWordMgr : Singleton<SensitiveWordMgr>
{
    Trie trie;
    public void Init(StreamReader stream)
    {
        string word = null;
        trie = new Trie();
        while ((word = stream.ReadLine()) != null)
        {
            trie.InsertWord(word.Trim());
        }

        stream.Close();
    }

    public bool ContainsSensitiveWord(string sentence)
    {
        return trie.Match(sentence);
    }
}
