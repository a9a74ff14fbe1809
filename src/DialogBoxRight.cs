/*
 * Puts the title and description into a right-side dialog box, skipping any text mesh that is
 * unassigned, and draws the description at 85% of the default description scale.
 */
using UnityEngine;

public class DialogBoxRight : DialogBox {

	public override void InfoUpdate (string title, string description) 
	{
		float fontScaler = 0.85f;
		
		print ("DialogueBoxRight.InfoUpdate");
		
		if(titleTextMesh != null)
		{
			titleTextMesh.text = title;
			titleTextMesh.Commit();
		}
		
		if(descriptionTextMesh != null)
		{
			descriptionTextMesh.text = description;
			// With a default scale of 1, this gives a uniform scale of 0.85 on all three axes.
			descriptionTextMesh.scale = new Vector3(DEFAULT_DESCRIPTION_FONT_SCALE*fontScaler, DEFAULT_DESCRIPTION_FONT_SCALE*fontScaler, DEFAULT_DESCRIPTION_FONT_SCALE*fontScaler);
			descriptionTextMesh.Commit();
		}
	}
}
