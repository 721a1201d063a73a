/*
 * Holds one user image's ID, URL and type. SetUserTexture downloads the texture only when none is
 * held and the URL is longer than 10 characters, and Release drops it so the next call downloads
 * it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class DefaultUserImage
{
	public	string		ImageID		= null;
	public	string		ImageUrl	= null;
	public	string		ImageType	= null;
	public 	Texture2D	DefaultImageTexture	= null;
	
	public	void	Release()
	{
		DefaultImageTexture	= null;
	}
	
	public IEnumerator  SetUserTexture()
	{
		if( DefaultImageTexture == null && ImageUrl.Length > 10 )
		{	
			WWW	wwwRequest	= new WWW(ImageUrl);
			yield return wwwRequest;
			
			if( wwwRequest.isDone )
			{
				DefaultImageTexture			= wwwRequest.texture;
			}
			
			
		}
	}
}
