/*
 * Packages a chat-completion delegate with its prompt and configuration so the call can be made
 * later; op_FunctionCall invokes the stored delegate with those stored values and returns its
 * result.
 */
using Galtarix.GenerativeAI.Interfaces.Dtos;
using System;

namespace Galtarix.GenerativeAI.Completions
{
    class CompleteChatFunctor
    {
        CompleteChatDelegate _completeChat;
        string _prompt;
        Configuration _configuration;

        public CompleteChatFunctor(CompleteChatDelegate completeChat, string prompt, Configuration configuration)
        {
            _completeChat = completeChat;
            _prompt = prompt;
            _configuration = configuration;
        }

        public ValueType op_FunctionCall()
        {
            return _completeChat(_prompt, _configuration);
        }
    }
}
