/*
 * Numbers the three DNS record sections, from 0 to 2.
 */
namespace MelbeTra.DNS {
    public enum AnswerType {
        Answers = 0,
        AuthoritativeNameservers = 1,
        AdditionalRecords = 2
    }
}
