/*
 * A parsed XML tree built from Hashtables and ArrayLists, read with paths whose steps are
 * separated by '>'. A step on a node looks up a key; if the key holds a list, the next step must
 * be an integer position in it. GetObject returns the first looked-up value that is not a list,
 * even when steps remain. The typed getters cast with as, so a type mismatch gives null.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class XMLNode:Hashtable
{
    public XMLNode()
        : base()
    {
    }

    public XMLNodeList GetNodeList( string path )
    {
        return GetObject( path ) as XMLNodeList;
    }

    public XMLNode GetNode( string path )
    {
        return GetObject( path ) as XMLNode;
    }

    public string GetValue( string path )
    {
        return GetObject( path ) as string;
    }

    private object GetObject( string path )
    {
        string[] pathArray = path.Split( '>' );   
        XMLNode node = this;
        XMLNodeList nodeList = null;
        bool isNodeList = false;
        
        object temp;          
        for (int i = 0; i<pathArray.Length;i++)
        {
            if( isNodeList )
            {
                // E.g. "items>2>name" looks up "items", takes list element 2, then returns that
                // node's "name" value; int.Parse throws on a non-numeric step.
                node = (XMLNode)(nodeList[int.Parse(pathArray[i])]);
                temp = node;
                isNodeList = false;
            }
            else
            {
                temp = node[pathArray[i]];
                
                if( temp is ArrayList )
                {
                    nodeList = (XMLNodeList)(temp as ArrayList);
                    isNodeList = true;
                }
                else
                {
                    if ( i != (pathArray.Length - 1) )
                    {
                        string failedPath = string.Empty;
                        for ( int j = 0; j <= i; ++ j )
                        {
                            failedPath += ">" + pathArray[j];
                        }
                    }
                    return temp;
                }
            }
        }
        
        // A path ending on a list key returns the list; one ending on an index returns that
        // element node.
        if ( isNodeList )
        {
            return nodeList;
        }
        else
        {
            return node;
        }
    }
}

public class XMLNodeList:ArrayList
{
    public XMLNodeList()
        : base()
    {
    }

    /// <summary>
    /// Throws on an empty list; Remove deletes the first equal element, so the node taken is at the
    /// end only if it is not stored earlier too.
    /// </summary>
    public XMLNode Pop()
    {
        XMLNode node = null;
        node = (XMLNode)this[Count - 1];
        this.Remove( node );
        return node;
    }

    public int Push( XMLNode item )
    {
        Add( item );

        // Returns the count after adding.
        return Count;
    }
}
