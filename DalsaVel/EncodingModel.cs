using System;

namespace DalsaVel
{
    /// <summary>
    /// 编码类型
    /// </summary>
    internal class EncodingModel
    {
        /// <summary>
        /// html或js中的编码原因 charset=gb2312
        /// </summary>
        internal string Meta { get; set; }

        /// <summary>
        /// 编码类型
        /// </summary>
        internal CodeTypeEnum CodeType { get; set; }
    }

    /// <summary>
    /// 扩展MemoryStream类 方便查看下载进度
    /// </summary>
    internal class ProgressMemoryStream : System.IO.MemoryStream
    {

        /// <summary>
        /// 每次写入的时候调用
        /// long arg1      当前次写入字节数
        /// long ContentLength    总字节数
        /// </summary>
        public Action<long, long> Progress
        {
            get;set;

        }

        /// <summary>
        /// -1 means the total size is unknown.
        /// </summary>
        internal long ContentLength { get; set; } = -1;

        /// <summary>
        /// 是否限速
        /// </summary>
        public bool IsSpeedLimit { get; set; }

        /// <summary>
        /// 写入多少字节 限速
        /// </summary>
        public int Bytes { get; set; }

        /// <summary>
        /// 重写MemoryStream方法
        /// </summary>
        /// <param name="array"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        public override void Write(byte[] array, int offset, int count)
        {
           
            // Splits each incoming buffer into 16KB slices so progress is reported and throttling
            // applies per slice. For example, count 40000 gives writes of 16384, 16384 and 7232
            // bytes, and the loop stops at i = 3 because 49152 > 40000.
            int i = 0;//循环次数
            int p=1024*16;//每次写入的字节 固定为16KB
            while (true)
            {
                var start = i * p;//当前已下载字节个数
                if (start > count)//下载完成
                {
                    break;
                }

        
                //还剩多少
                var last = count - start;
                var realLength = last > p ? p : last;//当前应该写入的字节个数

                //复写原方法
                base.Write(array, offset + start, realLength);

                //更新下载进度
                if (Progress != null) {
                    // Reports the bytes in this slice, not a running total; the receiver must add
                    // them up. ContentLength stays -1 unless the caller sets it.
                    Progress(realLength, this.ContentLength);
                }


                // Advance before the throttle sleep, so the next pass starts at the following
                // slice.
                i++;

                //是否限速
                if (IsSpeedLimit)
                {
                   //当前这次下载可发送字节个数 / 每次可发送字节个数  Sleep毫秒
                    System.Threading.Thread.Sleep(realLength / Bytes);
                }
            }
         

        }

     


    }


 

}
