using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    /// <summary>
    /// Operaciones asociadas a una vista de una pregunta
    /// </summary>
    public interface IQuestionOperation
    {
        /// <summary>
        /// Guarda la respuesta de la pregunta
        /// </summary>
        /// <remarks>
        /// La respues solo se guarda localmente en este dispositivo.
        /// Para enviarse en una sincronización
        /// </remarks>
        /// <param name="question">
        /// La pregunta 
        /// </param>
        /// <param name="response">
        /// La respues añadir
        /// </param>
        /// <param name="responseIndex">
        /// El indice de la respuesta a guardar. Se utiliza mas de una respuesta.
        /// En caso de que la question dispóna de varias respuesta y se quiera inserta una respuesta no por ultima vez
        /// </param>
        /// <returns>
        /// True si todo es correcto, false si ha habido algun problema y no se ha guardado la respuesta de la pregunta
        /// </returns>
        bool SaveQuestionAnswer(QuestionRowItem question, string response, int responseIndex);

        /// <summary>
        /// Solicita la lectura de un código de barras
        /// </summary>
        /// <remarks>
        /// Solo solicita lectura cuando el DeviceProfile tiene activado el flag de Camara 
        /// </remarks>
        /// <returns>
        /// El código de barras o null, si no se ha leido ningun Codigo de Barras
        /// </returns>
        Task<string> ScanBarcodeAsync();

        /// <summary>
        /// Valida que el valor pasado como respuesta a la pregunta es un valor no nulo y cumple
        /// las restricciones asociadad a la respuestas (respuesta mandatoria | mínimo | máximo | numérico | etc..)
        /// </summary>
        /// <param name="response">Alor a validar</param>
        /// <returns></returns>
        Task<bool> ValidateResponse(QuestionRowItem question, object response);

        /// <summary>
        /// Indica si la pregunta es de sólo lectura
        /// </summary>
        /// <remarks>
        /// A cerca de los valores de retorno suponiendo que question es el argumento a esta función
        /// <para>Y rowObject es Questionnaire.Current.QuestionnaireResult.CurrentGroup.CurrentQuestion.CurrentResponse</para>
        /// Falso en caso de:
        /// - La pregunta con una respuesta, la respuesta asociada a la pregunta esta marcada como completada
        /// y no se encuentra en modo modificación
        /// - La pregunta con multiples respuestas, el número de respuestas es igual o mayor a las vecess que
        /// se puede repetir la pregunta y todas la respuesta están marcadas como completas
        /// </remarks>
        /// <param name="rowItem">
        /// La fila de la pregunta
        /// </param>
        /// <returns>
        /// True si la pregunta relacionada con la vista es de solo lectura
        /// </returns>
        bool IsQuestionReadOnly(QuestionRowItem rowItem);
    }
}
