/*
 * Holds one quiz question read from JSON, with its choices, answer, correct rate and a two-way
 * word translation table. SetData splits answer_data on '#' into the choice list and fills jp2En
 * and en2Jp from translated_words. Unity serialization does not handle Dictionary fields.
 * OnBeforeSerialize therefore copies both dictionaries into parallel key and value lists, and
 * OnAfterDeserialize rebuilds the dictionaries from those lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class QuestionDataModel : BaseModel, ISerializationCallbackReceiver {
	[SerializeField]private int		  _id				   = 0;
	[SerializeField]private string    _sentence		       = string.Empty;
	[SerializeField]private List<string>    _choices		       = new List<string>();
	[SerializeField]private int		  _genre			   = 0;
	[SerializeField]private int		  _masterQuestionCategoryId = 0;
	[SerializeField]private int		  _questionType		   = 0;
	[SerializeField]private float	  _rightRate		       = 0;
	[SerializeField]private string    _anwser			   = string.Empty;
	[SerializeField]private int		  _elementCount		   = 0;
	[SerializeField]private int		  _masterQuestionTemplateId = 0;
	[SerializeField]private int		  _questionIndex		   = -1;
	[SerializeField]private int       _masterQuestionRelationId = 0;
	/// <summary>
	/// Serialized mirrors of jp2En and en2Jp. Entry i of a keys list pairs with entry i of its
	/// values list, and these lists are written only by OnBeforeSerialize.
	/// </summary>
	[SerializeField]private List<string> keysJp;
	[SerializeField]private List<string> valuesJp;
	[SerializeField]private List<string> keysEn;
	[SerializeField]private List<string> valuesEn;

	private Dictionary< string, string > jp2En = new Dictionary<string, string>();
	private Dictionary< string, string > en2Jp = new Dictionary<string, string>();

	public QuestionDataModel( object jsonString ){
		SetData( jsonString );
	}

	public QuestionDataModel(){}

	public override void SetData (object jsonString){
		var json		= new JsonObject (jsonString);
		this._id		= json.GetInt ("id");
		this._masterQuestionCategoryId = json.GetInt ("master_question_category_id");
		this._questionType = json.GetInt ("type");
		this._sentence  = json.GetString ("detail");
		string answerStr = json.GetString ("answer_data");
		// AddRange appends to what _choices already holds. On a fresh instance, "cat#dog#fox"
		// gives the choices cat, dog and fox, and the answer below takes cat.
		this._choices.AddRange (answerStr.Split (new char[]{ '#' }));
		this._anwser	= this._choices [0];
		// right_rate arrives in hundredths of a percent; for example, 7500 becomes 75.
		this._rightRate = json.GetInt ("right_rate") * 0.01f;
		this._elementCount = json.GetInt ("element_count");
		this._masterQuestionTemplateId = json.GetInt ("master_question_template_id");
		this._questionIndex = json.GetInt("question_index");
		this._masterQuestionRelationId = json.GetInt("master_question_relation_id");

		// Each translated_words entry is cast to a Dictionary<string, object> with "jp" and "en"
		// values; a value that is not a string becomes null through the as cast.
		List< object > wordList = json.GetList("translated_words");
		foreach( object data in wordList ){
			Dictionary< string, object > dict = (Dictionary< string, object >)data;
			string jp = dict["jp"] as string;
			string en = dict["en"] as string;
			// Each pair goes into both directions, so jp2En and en2Jp are built from the same
			// list.
			jp2En.AddOrReplase( jp, en );
			en2Jp.AddOrReplase( en, jp );
		}
	}

	public override int id {
		get {
			return this._id;
		}
	}

	/// <summary>
	/// Returns the category id read from master_question_category_id.
	/// </summary>
	public int genre{
		get {return this._masterQuestionCategoryId;}
	}

	public int questionType {
		get { return this._questionType;}
	}

	public string sentence {
		get { return this._sentence;}
	}

	public string anser{
		get { return this._anwser;}
	}

	public List<string> choises {
		get { return this._choices;}
	}

	public float rightRate{
		get { return this._rightRate;}
	}

	public int elementCount {
		get { return this._elementCount;}
	}

	public int masterQuestionTemplateId {
		get { return this._masterQuestionTemplateId;}
	}

	public int questionIndex{
		get { return this._questionIndex; }
	}

	public int masterQuestionRelationId {
		get { return this._masterQuestionRelationId; }
	}

	/// <summary>
	/// Searches the template list on every access; HeaderText reads this property twice, so it
	/// searches twice.
	/// </summary>
	public MasterQuestionTemplateModel MasterQuestionTemplate{
		get { return MasterQuestionTemplateModels.Instance.Find(x=>x.id == masterQuestionTemplateId);}
	}

	public string Translate2En( string word ){
		return ( this.jp2En.ContainsKey( word ))?this.jp2En[word]:null;
	}

	public string Translate2Jp( string word ){
		return ( this.en2Jp.ContainsKey( word ))?this.en2Jp[word]:null;
	}

	/// <summary>
	/// Tries Japanese-to-English first, then English-to-Japanese, and returns null when the word is
	/// in neither table. A word present in both tables returns its English mapping.
	/// </summary>
	public string Translate( string word ){
		string en = Translate2En( word );
		if( en != null ){
			return en;
		}
		string jp = Translate2Jp( word );
		if( jp != null ){
			return jp;
		}
		return null;
	}

	public string HeaderText {
		get {
			if( this.MasterQuestionTemplate != null ){
				return this.MasterQuestionTemplate.header ;
			}
			return string.Empty;
		}
	}

	#region ISerializationCallbackReceiver implementation

	/// <summary>
	/// A Dictionary's Keys and Values enumerate in matching order, so index i of each list
	/// describes the same entry.
	/// </summary>
	public void OnBeforeSerialize ()
	{
		this.keysJp		= new List<string>(this.jp2En.Keys);
		this.valuesJp	= new List<string>( this.jp2En.Values);
		this.keysEn		= new List<string>(this.en2Jp.Keys);
		this.valuesEn	= new List<string>( this.en2Jp.Values);
	}

	/// <summary>
	/// Rebuilds each dictionary from the shorter of its two lists, so unpaired trailing entries are
	/// dropped. Add needs distinct keys, which lists written by OnBeforeSerialize have.
	/// </summary>
	public void OnAfterDeserialize ()
	{
		var count = Mathf.Min( this.keysJp.Count, this.valuesJp.Count );
		this.jp2En = new Dictionary<string, string>( count );
		for(var i = 0; i != count; ++i) {
			this.jp2En.Add( this.keysJp[i], this.valuesJp[i]);
		}

		count = Mathf.Min( this.keysEn.Count, this.valuesEn.Count );
		this.en2Jp = new Dictionary<string, string>( count );
		for(var i = 0; i != count; ++i) {
			this.en2Jp.Add( this.keysEn[i], this.valuesEn[i]);
		}
	}

	#endregion
}
