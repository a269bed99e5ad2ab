/*
 * Questionnaire editing layout, tree or tab list, numbered from 1.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum QuestionnaireEditMode {
        Tree = 1,
        TabList = 2
    }
}
