/*
 * Splits CSV text on newlines and commas and passes each row after the header line to a callback
 * from the caller, in one overload together with a stage number.
 */
using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// CSVファイルを取り扱うクラスです
/// </summary>
public class SimpleCSV
{


	static public void Load( TextAsset csv, AddDictionary method )
	{

		if( csv == null )
		{
			return;
		}

		// Every line after the first is passed on, including an empty one left by a trailing
		// newline. Windows line endings leave a '\r' on the last field of each row.
		string[] lines = csv.text.Split( '\n' );

		string[] element = null;
		for( int i = 1; i < lines.Length; i++ )
		{
			element = lines[i].Split( ',' );
			method( element );
		}
	}	
	static public void LoadStage( TextAsset csv ,int stage, AddDictionaryStage method )
    {

		if( csv == null )
		{
			return;
		}

		string[] lines = csv.text.Split( '\n' );

		string[] element = null;
		for( int i = 1; i < lines.Length; i++ )
		{
			element = lines[i].Split( ',' );
			method( stage,element );
		}
	}

    static public void Load( string text, AddDictionary method )
	{
        if( text == null )
		{
			return;
		}

		string[] lines = text.Split( '\n' );

		string[] element = null;
		for( int i = 1; i < lines.Length; i++ )
		{
			// Unlike the TextAsset overloads, this one skips empty lines.
			if( string.IsNullOrEmpty( lines[i] ) )
			{
				continue;
			}

			element = lines[i].Split( ',' );

			if( element.Length == 0 )
			{
				continue;
			}

			method( element );
		}
	}


}
