/*
 * A static event is the one channel from devices to the host: CallClientMain invokes the
 * registered handlers synchronously and drops the message when none is registered.
 */
using System;
using System.Xml;

namespace DORTATEC
{
    /// <summary>
    /// 设备与客户端主程序之间的消息
    /// </summary>
    public static class PublicMessage
    {
        /// <summary>
        /// 客户端主程序注册的消息处理
        /// </summary>
        public static event Action<XmlElement> ClientMainMessage;

        /// <summary>
        /// 把消息交给客户端主程序
        /// </summary>
        public static void CallClientMain(XmlElement message)
        {
            if (ClientMainMessage != null)
                ClientMainMessage(message);
        }
    }
}
