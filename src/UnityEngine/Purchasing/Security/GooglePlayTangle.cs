/*
 * Follows the same pattern as the Apple class, with its own Base64 byte array, a 15-entry ordering
 * array and key 235. Data hands those three private static values to the same shared helper and
 * returns its result, while the fields stay inaccessible outside the class.
 */
using UnityEngine;
using UnityEngine.Purchasing.Security;
using System;

namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        private static byte[] data = System.Convert.FromBase64String("iW075m+e3usjuB7r61l0ERGwfuFp6uTr22nq4elp6urreSYxIEE6jaX7Q1dZq5R8krApw3F1vXTxLmgLAPbl1Zt3Y8eMvDgaVV2HPuvIeVH0oEq8E/+LQZXF3GYUjLegHXO6qkKqHMAf8K67CRq6VpxX0ei6gw+lD5oYWKPpb75r2o7dg+CaEGByb2QmdByxcqcatyj4ezePLbVS1+BPxq/MzkPotBSStD9hSp9beAg9uXovDasGkkrcJ23L7/9VxTh+8ZFHOc9mj8519Oms9K7eQpj99UUpaRMMWttp6snb5u3iwW2jbRzm6urq7uvojAMJEyFfMo+jAQ3E3b6GCsfJyyXn4AYc3ooc2YtTuw+IWdLheDWrsSFt17p0clgGcuno6uvq");
        private static int[] order = new int[] { 4,1,12,9,12,11,7,9,11,11,13,12,13,13,14 };
        private static int key = 235;

        public static byte[] Data()
        {
        	return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
