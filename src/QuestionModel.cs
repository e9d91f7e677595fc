/// <summary>
/// Gives one lazily created, shared BaseModels collection of QuestionDataModel, built on first
/// Instance access.
/// </summary>
public class QuestionModel : BaseModels<QuestionDataModel> {
    protected static QuestionModel instance = null;

    public static QuestionModel Instance {
        get {
            if (instance == null){
                instance = new QuestionModel();
            }
            return instance;
        }
    }	

    protected QuestionModel () { }
}
