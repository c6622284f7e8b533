/*
 * Maps names to UV rectangles in a texture atlas laid out as a grid of equal icons, numbered left
 * to right starting from the top row.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dAtlas
{
	Texture2D _texture = null;
	int _iconsRowCount = 0;
	Vector2 _iconStep = Vector2.zero;
	Dictionary<string,Vector4> _mapAtlas = new Dictionary<string, Vector4>();
	
	public syvelinGui3dAtlas( Texture2D texture, Vector2 iconPixelSize )
	{
		_texture = texture;
		_iconStep = new Vector2( iconPixelSize.x / texture.width, iconPixelSize.y / texture.height );
		_iconsRowCount = texture.width / (int)iconPixelSize.x;
		_mapAtlas.Clear();
	}
	public Texture2D texture
	{
		get { return _texture; }
	}
	public void RegisterName( string strName, int iconID )
	{
		// Packs (width, height, u, v) in UV units: a 256x256 texture with 64x64 icons gives step
		// 0.25 and 4 icons per row, so icon 5 maps to (0.25, 0.25, 0.25, 0.5).
		Vector4 v = new Vector4( _iconStep.x, _iconStep.y, _iconStep.x * ( iconID % _iconsRowCount ), 1f - _iconStep.y * ( ( iconID / _iconsRowCount ) + 1 ) );
		if( _mapAtlas.ContainsKey( strName ) == true )
		{
			_mapAtlas[strName] = v;
		}
		else
		{
			_mapAtlas.Add( strName, v );
		}
	}
	public Vector4 Get( string strName )
	{
		if( _mapAtlas.ContainsKey( strName ) == true )
		{
			return _mapAtlas[strName];
		}
		return Vector4.zero;
	}
}
